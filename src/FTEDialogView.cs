/*
 * Shows a tutorial dialog line with a scroll-opening effect. SetContent sets the text and calls
 * StartScrollOut, which clips panelAnim to a band that widens from the panel's centre while the
 * two scroll ends follow its edges.
 */
using UnityEngine;
using PureMVC.Interfaces;

public class FTEDialogView : MonoBehaviour {
	
	public Card cardIcon;
	public EXT_UITexture headIcon;
	public EXT_PrintWriter msgContent;
	public UnityEngine.GameObject dynamicBG;
	public UnityEngine.GameObject content;
	public UnityEngine.GameObject arrow;
	public UIPanel panelAnim;
	public UnityEngine.GameObject leftScroll;
	public UnityEngine.GameObject rightScroll;
	bool bPlaying = false;
	Bounds bound;
	float scale;
	float animSpeed = 0.05f;
	
	void Awake()
	{
		if (panelAnim != null)
			panelAnim.clipping = UIDrawCall.Clipping.HardClip;
	}
	
	/// <summary>
	/// The head texture is loaded on enable and unloaded on disable, so it is held only while the
	/// dialog is shown.
	/// </summary>
	void OnEnable()
	{
		headIcon.setTexturePath("FTE/fte_head", false);
	}
	
	void OnDisable()
	{
		TextureHelper.UnloadTexture(headIcon);
	}
	
	/// <summary>
	/// Each fixed step widens the clip by animSpeed of the panel's width. From 0, scale passes 0.99
	/// after about 20 steps, and that step is still drawn before playing stops. Width and height
	/// never drop below 1, and the scroll ends sit 10 units outside each edge.
	/// </summary>
	void FixedUpdate()
	{
		if (!bPlaying || panelAnim == null) {
			return;
		}
		
		if (scale > 0.99f) {
			bPlaying = false;
		}
		
		Vector4 v4 = new Vector4();
		v4.x = bound.center.x;
		v4.y = bound.center.y;
		v4.z = bound.size.x * scale;
		v4.w = bound.size.y;
		
		if (v4.z < 1) {
			v4.z = 1;
		}
		
		if (v4.w < 1) {
			v4.w = 1;
		}
		panelAnim.clipRange = v4;
		
		Vector3 v = leftScroll.gameObject.transform.localPosition;
		v.x = bound.center.x - v4.z / 2 - 10;
		
		Vector3 v2 = rightScroll.gameObject.transform.localPosition;
		v2.x = bound.center.x + v4.z / 2 + 10;
		
		leftScroll.gameObject.transform.localPosition = v;
		rightScroll.gameObject.transform.localPosition = v2;
		
		scale += animSpeed;
	}
	
	/// <summary>
	/// With bEnd the panel is drawn fully open at once; otherwise it is drawn shut, held for 0.5 s
	/// until RealStart resumes the widening, and the open sound plays.
	/// </summary>
	void StartScrollOut(bool bEnd = false)
	{
		bPlaying = true;
		bound = NGUIMath.CalculateRelativeWidgetBounds(panelAnim.transform);
		scale = bEnd ? 1 : 0;
		if (panelAnim != null) {
			FixedUpdate();
		}
		
		if (!bEnd) {
			bPlaying = false;
			Invoke("RealStart", 0.5f);
		}
		
		if (!bEnd) {
			SoundHelper.PlaySFX("UI/ScrollOpen", 1);
		}
	}
	
	void RealStart()
	{
		bPlaying = true;
	}
	
	public void SetContent(TalkVO talk, bool bWithAnim = true, bool bNextArrow = true)
	{
		msgContent.SetText(DataStr.getString(talk.stringId));
		ResizeBG();
		arrow.SetActive(bNextArrow);
		
		// start animation
		StartScrollOut(bWithAnim == false);
	}
	
	public void ResizeBG()
	{
	}
	
}
