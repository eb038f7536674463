/*
 * Loads a ticket item's texture into otaTicket and hides the dialog when its close handler fires.
 */
using UnityEngine;

public class Tournament3v3Dialog : MonoBehaviour {
	public OTA_UITexture otaTicket;
		
	public void SetContent(int ticketId)
	{
		UISprite spr = null;
		Image_Helper.SetItemTexture (ticketId, ref otaTicket, ref spr);
	}

	void OnCloseClick(GameObject go)
	{
		this.gameObject.SetActive(false);
	}
}
