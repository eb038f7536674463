/*
 * Shows the invite help screen. OnEnable snaps the content back to the origin, first stopping any
 * SpringPosition so it cannot pull the panel away again. SetContent loads the background and three
 * step images and fills the third step's text with the level limit.
 */
using UnityEngine;

public class FriendRewardsIntroduceView : MonoBehaviour {

	public OTA_UITexture bg_texture;
	public OTA_UITexture intro_texture1;
	public OTA_UITexture intro_texture2;
	public OTA_UITexture intro_texture3;
	
	public UILabel m_introLabel3;
	
	public Transform m_introduceTrans;

	void Awake () {
	
	}
	
	void OnEnable()
	{
		if(m_introduceTrans.GetComponent<SpringPosition>() != null)
		{
			m_introduceTrans.GetComponent<SpringPosition>().enabled = false;
		}
		m_introduceTrans.localPosition = Vector3.zero;
	}
	public void SetContent(int levellimit)
	{
		bg_texture.SetMiscRes("invite_background", true);
		intro_texture1.SetMiscRes("invite_step1", true);
		intro_texture2.SetMiscRes("invite_step2", true);
		intro_texture3.SetMiscRes("invite_step3", true);
		
		
		m_introLabel3.text = string.Format(DataStr.getString("friendcode.help.step3"), levellimit); 
		
	}
}
