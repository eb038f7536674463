using UnityEngine;

/** A card of the gacha summary: its name; a touch opens it in the card browser. */
public class GachaSummaryCardItem : MonoBehaviour
{
	public UILabel nameLabel;

	private DeckItemVO data;

	public void SetContent(DeckItemVO vo)
	{
		data = vo;
		nameLabel.text = DataStr.getString("card.name." + vo.id);
	}

	void OnClick()
	{
		ApplicationFacade.Instance.SendNotification("showCardBrowser", data);
	}
}
