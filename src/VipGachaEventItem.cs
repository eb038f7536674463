/*
 * One row of the VIP summon history, showing the summoned card name, the item and count spent, and
 * when it happened; clicking the row opens the card browser for that card.
 */
using UnityEngine;

public class VipGachaEventItem : MonoBehaviour {
	public UILabel labelSummon;
	public UILabel labelItem;
	public UILabel lableTime;
	private string cardId;

	void Start() {
		UIEventListener.Get(gameObject).onClick = OnItemClicked;
	}
	
	void Update () {
		
	}

	public void SetContent(VipGachaEventVO e)
	{
		// The card id is kept as a string and parsed back on click; a null or empty id makes the
		// click do nothing.
		cardId = e.cardId.ToString();
		string str = DataStr.getString("vip.snHistory.text.card", DataStr.getString("card.name." + e.cardId.ToString()));
		PrideRo.Utils.SetLabel(labelSummon, str);
		str = DataStr.getString("vip.snHistory.text.item", e.itemCount.ToString(), DataStr.getString("item.name." + e.itemId));
		PrideRo.Utils.SetLabel(labelItem, str);
		PrideRo.Utils.SetLabel(lableTime, GetDateSpan(e.time));
	}
	
	void OnItemClicked(GameObject go)
	{
		if (cardId != null && cardId.Length > 0)
		{
			DeckItemVO deckItemVO = GDSProxy.Instance.gds_GetDeckItemVO(System.Convert.ToInt32(cardId));
			ApplicationFacade.Instance.SendNotification("showCardBrowser", deckItemVO);
		}
	}

	private string GetCardNameByID(string id)
	{
		string s = string.Empty;
		s = "card.name." + id;
		return DataStr.getString(s);
	}

	/// <summary>
	/// Returns localized whole days ago for events at least a day old, rounded down so 2.7 days
	/// gives 2, and otherwise the event's local short clock time.
	/// </summary>
	public string GetDateSpan(int create)
	{
		System.DateTime now = System.DateTime.UtcNow;
		System.DateTime login = PrideRo.Utils.fromUnixTime_UTC(create);
		System.TimeSpan delta = now - login;
		int count = 0;
		string last_login_ago = string.Empty;
		if(delta.TotalDays >= 1)
		{
			count = Mathf.FloorToInt((float)delta.TotalDays);
			last_login_ago = DataStr.getString("guild.members.lastLogin_ago", count);
		}
		else
		{
			string localtime = PrideRo.Utils.FromUnixTime(create).ToLocalTime().ToShortTimeString();
			last_login_ago = localtime;
		}
		
		return last_login_ago;
	}
}
