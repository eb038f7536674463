/*
 * Shows the player's ticket count in a header label, refreshed each time the object is enabled,
 * and sends the go-home notification when the home button is clicked.
 */
using UnityEngine;

public class ArenaHeader : MonoBehaviour {

	public UILabel lb_tickets;

	void OnEnable() 
	{
		UpdateTickets ();
	}

	public void UpdateTickets()
	{
		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy ("ItemProxy") as ItemProxy;
		if(itemProxy != null)
		{
			ItemVO vo = itemProxy.FindItem(ItemType.ITEM_TYPE_TICKET);
			if(vo != null)
			{
				string str = vo.itemCount.ToString();
				PrideRo.Utils.SetLabel (lb_tickets, str);
			}
		}
	}

	public void OnHomeClick()
	{
		ApplicationFacade.Instance.SendNotification ("menu_option_go_home");
	}
}
