/*
 * Controls one side-bar button: its icon, label, number badge, countdown and ring or fire effect.
 * SetContent fills it from a ToolBarItemVO, choosing an atlas sprite or an OTA texture for the
 * icon. Countdown and ring state is set by SetCountDown and SetShowRingEffect and applied each
 * frame in Update, which hides everything while the button's world scale is zero. Clicks play the
 * item's sound and raise clickHandler with this template as sender.
 */
using System;
using UnityEngine;


public class ToolBarTemplate : MonoBehaviour
{
	public ToolBarItemVO data;
	
	public event EventHandler<EventArgs> clickHandler;
	
	//button is UIImageButton
	public UIImageButton button;
	public UISprite icon;
	public OTA_UITexture ota_icon;
    public UILabel context;
	public GameObject tipParent;
	public NumberTip tipPrefab;
	public UILabel countDown;
	public GameObject countDownNode;
	public UILabel countdownTitle;
	public EXT_UITexture countdownTex;

	public GameObject ringEffect;
	public GameObject fireEffect;

	/// <summary>
	/// Set by SetCountDown; SetContent recomputes it, so a reused button shows a countdown only if
	/// its new tag matches countdownTag.
	/// </summary>
	private bool bShowCountdown;

	private bool bShowCountdownAlways;

	private bool bShowRingEffect;
	private bool bForceShowRingEffect;
	private NumberTip tip;

	private string countdownTag;

	/// <summary>
	/// Chooses the fire effect instead of the ring whenever the effect is shown.
	/// </summary>
	private bool bRingEffectFire;

	/// <summary>
	/// Unix time, in the units of getUnixTime_UTC_NOW, at which the countdown reaches zero.
	/// </summary>
	private long futureTime;

	public GameObject circle_light;
	public ParticleSystem circle_light_ps;

	void Awake()
	{
		_trans = transform;
	}

	// Use this for initialization
	void Start () {
		countDownNode.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// A zero world scale means the whole bar was collapsed, so effects and countdown are
		// hidden even if a countdown is running.
		if(_trans.lossyScale == Vector3.zero)
		{
			ShowRingEffect(false);
			countDownNode.SetActive(false);
		}
		else if(bShowCountdown && futureTime > PrideRo.Utils.getUnixTime_UTC_NOW())
		{
			countDownNode.gameObject.SetActive(true);
			countDown.text = PrideRo.Utils.FormatDowncountByHour((int)(futureTime - PrideRo.Utils.getUnixTime_UTC_NOW()));
            ShowRingEffect(bShowRingEffect);

		}
		else if(bShowCountdown && bShowCountdownAlways == true)
		{
			countDownNode.gameObject.SetActive(true);
			bRingEffectFire = false;
			countDown.text = "00:00:00";
			ShowRingEffect(bShowRingEffect);
		}
		else
		{
			ShowRingEffect(bForceShowRingEffect);
			countDownNode.gameObject.SetActive(false);
		}

	}

	public void ShowRingEffect(bool show)
	{
		ringEffect.gameObject.SetActive(!bRingEffectFire && show);
		if(fireEffect != null)
		{
			fireEffect.gameObject.SetActive(bRingEffectFire && show);
		}
	}

	/// <summary>
	/// The sound plays only when something is subscribed to clickHandler.
	/// </summary>
	private void OnClick()
	{
		if (this.clickHandler != null)
		{
			if (data != null && data.sfxName != null && data.sfxName.Length > 0)
			{
				SoundHelper.PlaySFX(data.sfxName, (int)SoundChannel.SAME2);
			}
			this.clickHandler(this, new EventArgs());
		}
	}

	private string mSuffix = "_grey";
	public void SetContent(ToolBarItemVO vo)
	{
		data = vo;

        if (!string.IsNullOrEmpty(vo.iconSprite))
        {
            Vector3 iconScale = vo.IconScale;
			// Names starting with "ota_" or missing from the atlas are loaded as an OTA texture
			// instead of an atlas sprite.
			if (!vo.iconSprite.StartsWith("ota_") && icon.atlas.GetSprite(vo.iconSprite) != null)
			{
				icon.gameObject.SetActive(true);
				// Hide OTA Texture.
				ota_icon.gameObject.SetActive(false);
				icon.spriteName = vo.iconSprite;
			    icon.transform.localPosition = vo.IconPosition;
                // A zero IconScale means the icon keeps its native pixel size instead of a fixed
                // scale.
                if (iconScale == Vector3.zero)
                {
                    icon.MakePixelPerfect();
                }
                else
                {
                    icon.transform.localScale = iconScale;
                }
			}
			else
			{
				icon.gameObject.SetActive(false);
                // Show OTA Texture.
                ota_icon.gameObject.SetActive(true);
                // Set Position First.
                ota_icon.transform.localPosition = vo.IconPosition;
				// Scale is set in the load callback because pixel-perfect sizing needs the loaded
				// texture.
				ota_icon.SetMiscRes(vo.iconSprite, false, AssetPoolId.DEFAULT, true, (Texture texture) => {
                    // Set Scale after Texture loaded.
                    if (iconScale == Vector3.zero)
					{
						ota_icon.texture.MakePixelPerfect();
					}
					else
					{
						ota_icon.transform.localScale = iconScale;
					}
				});
			}
		}
        else
        {
            icon.gameObject.SetActive(false);
        }

		if (vo.context == null || vo.context == string.Empty) {
			context.text = string.Empty;
		}else
		{
			context.text = DataStr.getString(vo.context);
		}

		bShowCountdown = !string.IsNullOrEmpty(countdownTag) && vo.tag == countdownTag;
		bForceShowRingEffect = false;

		ShowTip(false);
		SetResponseButton(vo.isEscapeResponse);
		// The tip badge is created once per button and kept for later reuse of the button.
		if (vo.needTip==1 && tip == null)
        {
            tip = UnityEngine.Object.Instantiate(tipPrefab) as NumberTip;
            tip.transform.parent = tipParent.transform;
            tip.transform.localScale = Vector3.one;
            tip.transform.localPosition = new Vector3(0, 0, -5.0f);
        }
    }

	public void SetResponseButton(bool isEscapeResponse)
	{
		if(isEscapeResponse)
		{
			// Adds the escape component only on first need; later calls just toggle it.
			if(button.GetComponent<EscapeResponseButton>() == null)
			{
				button.gameObject.AddComponent<EscapeResponseButton>();
			}
			
			button.gameObject.GetComponent<EscapeResponseButton>().enabled = true;
		}
		else
		{
			if(button.GetComponent<EscapeResponseButton>() != null)
				button.GetComponent<EscapeResponseButton>().enabled = false;
		}
	}

	private Transform _trans;

	/// <summary>
	/// Toggling the collider blocks clicks, and the background sprite shows the state.
	/// </summary>
	public void SetEnabled(bool enable)
	{
		button.collider.enabled = enable;
		if(enable)
		{
			button.target.spriteName = "button_sidebar_normal";
		}
		else
		{
			button.target.spriteName = "button_sidebar_grey";
		}
	}
	
	public void UpdateData(SideButtonDataVO sdvo)
	{
		if (!string.IsNullOrEmpty(sdvo.sprite))
		{
			icon.spriteName = sdvo.sprite;
			icon.transform.localPosition = new Vector3(0.5f,0f,0f) ;
			icon.MakePixelPerfect();	
		}
		if (!string.IsNullOrEmpty(sdvo.contextKey))
		{
			context.text = DataStr.getString(sdvo.contextKey);
		}
		else if (!string.IsNullOrEmpty(sdvo.dirextText))
		{
			context.text = sdvo.dirextText;
		}
	}
	
	public void UpdateText(string t)
	{
		if (!string.IsNullOrEmpty(t))
		{
			context.text = t;
		}
	}
	
	public void SetIconGray(SideButtonGrayVO sdvo)
	{
		SetEnabled(!sdvo.isGray);
		string newSprite = icon.spriteName;
		// Greying appends "_grey" to the sprite name, e.g. "icon_shop" becomes "icon_shop_grey";
		// ungreying removes it, and each check prevents adding the suffix twice.
		if(sdvo.isGray && !newSprite.EndsWith(mSuffix))
		{
			icon.spriteName = newSprite + mSuffix;
		}
		if(!sdvo.isGray && newSprite.EndsWith(mSuffix))
		{
			icon.spriteName = newSprite.Replace(mSuffix,string.Empty);
		}
	}

	public void SetTipContent(SideButtonTipVO vo)
	{
		if (tip != null)
		{
			// Zero points or a null VO hide the badge; any other value, including negative ones,
			// shows it.
			ShowTip(vo != null && vo.points != 0);
			if (tip.gameObject.activeSelf)
			{
				tip.SetContent(vo.points);
			}
		}
	}
	
	public void SetCountDown(SideButtonCountdownVO vo)
	{
		bShowCountdown = true;
		bShowCountdownAlways = vo.bShowAlways;
		countdownTag = vo.tag;
		bShowRingEffect = vo.bShowRingEffect;
		bRingEffectFire = vo.bFire;
		if(!string.IsNullOrEmpty(vo.labelText) && countdownTitle != null)
		{
			countdownTitle.text = vo.labelText;
		}
		else if (countdownTitle != null)
		{
			countdownTitle.text = string.Empty;
		}

		// The countdown is relative to now; a countdown of 3600 ends one hour of Unix time later.
		futureTime = vo.countdown + PrideRo.Utils.getUnixTime_UTC_NOW();

		countdownTex.setTexturePath(vo.texPath);
	}

	public void SetShowRingEffect(SideButtonCountdownVO vo)
	{
		bForceShowRingEffect = vo.bShowRingEffect;
		bRingEffectFire = vo.bFire;
	}

	public void ShowTip(bool bshow)
	{
		if (tip != null)
		{
			tip.gameObject.SetActive(bshow);
		}
	}
	public void ShowCircleLight(bool show)
	{
		if (circle_light != null) 
		{
			circle_light_ps.enableEmission = show;
			circle_light.SetActive(show);
		}
	}
	public void ResetClickHandler() {
		// Drops every subscriber, including the panel's default OnItemClick, so the caller must
		// add a handler afterwards.
		this.clickHandler = null;
	}
}
