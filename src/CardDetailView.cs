using System;
using UnityEngine;

/**
 * A card's full detail: the card at full size with its name and description; a tap closes it.
 */
public class CardDetailView : MonoBehaviour
{
	public Card card;
	public UILabel lb_name;
	public UILabel lb_desc;

	public event Action onClick;

	void Awake()
	{
		card.mSize = Card.CardSizeT.SIZE_640_960;
	}

	public void SetContent(DeckItemVO vo)
	{
		lb_name.text = vo.Name;
		lb_desc.text = DataStr.getString("card.desc." + vo.id);
		card.SetContent(vo);
	}

	void OnClick()
	{
		if (onClick != null)
		{
			onClick();
		}
	}
}
