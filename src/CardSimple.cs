using UnityEngine;

/// <summary>
/// A big card of one picture (DeckItemVO.resType 0), as shown in the card browser.
/// </summary>
public class CardSimple : MonoBehaviour
{
	public Card card;

	public void SetContent(DeckItemVO vo)
	{
		if (card == null)
		{
			card = GetComponentInChildren<Card>();
		}
		card.SetContent(vo);
	}
}
