/*
 * Shows one card with two speed descriptions, the previous one (offset -1) and the current one
 * (offset 0). Its home button sends the go-home notification.
 */
using UnityEngine;

public class EmbedResultView : MonoBehaviour
{
	public Card card;
	public UILabel labelSpeedPre;
	public UILabel labelSpeedCur;
	
	// Use this for initialization
	void Start ()
	{
		// Tapping the shown card opens its profile.
		card.TouchToOpenCardProfile = true;
	}
	
	public void SetContent(DeckItemVO vo)
	{
		card.SetContent(vo, null, false, false, null);
		labelSpeedPre.text = vo.GetSpeedDesc(-1);
		labelSpeedCur.text = vo.GetSpeedDesc(0);
	}
	
	void OnHomeClick()
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}
}
