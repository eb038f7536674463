/*
 * Shows one recent summon entry: a localized summon line with the card name, and how long ago it
 * happened. Clicking the entry opens the card in the card browser.
 */
using System;
using UnityEngine;
using PrideRo;

public class GachaEventItem : MonoBehaviour
{
	public UILabel labelItem;
	public UILabel lableTime;

	private string cardId;

	public GachaEventItem()
	{

	}

	// Use this for initialization
	void Start()
	{
		UIEventListener.Get(this.gameObject).onClick = OnItemClicked;
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void SetContent(GachaEventVO e)
	{
		// The card name is the second format argument, after a single space.
		string[] contents = new string[2]{ " ", DataStr.getString("card.name."+e.cardId.ToString())};
		cardId = e.cardId.ToString();
		Utils.SetLabel(lableTime, GetDateSpan(e.time));
		string arg = DataStr.getString("common.recentgacha.summon", contents);
		Utils.SetLabel(labelItem, arg);
	}

	void OnItemClicked(GameObject go)
	{
		// Only a non-empty id is looked up, parsed to an integer.
		if (cardId != null && cardId.Length > 0)
		{
			DeckItemVO deckItem = GDSProxy.Instance.gds_GetDeckItemVO(Convert.ToInt32(cardId));
			ApplicationFacade.Instance.SendNotification(Notifications.COMMAND_SHOW_CARD_BROWSER, deckItem);
		}
	}
	
	private string GetCardNameByID(string id)
	{
		string returnStr = string.Empty;
		returnStr = "card.name."+id;
		return DataStr.getString(returnStr);
	}
	
	public string GetDateSpan( int create )
	{
		DateTime now = DateTime.UtcNow;
		DateTime last = Utils.fromUnixTime_UTC(create);
		
		TimeSpan ts = now - last;
		int DateValue = 0;
		string TimeString = string.Empty;
		
		// A day or more shows whole days rounded down, so 2.7 days reads as 2. Anything shorter
		// shows the summon's local clock time instead.
		if ( ts.TotalDays >= 1 )
		{
			DateValue = Mathf.FloorToInt((float)ts.TotalDays);
			TimeString = DataStr.getString("guild.members.lastLogin_ago", DateValue);
		}
		else
		{
			string hMTime = Utils.FromUnixTime(create).ToLocalTime().ToShortTimeString();
			
			TimeString = hMTime;
		}
		
		return TimeString;
	}
}
