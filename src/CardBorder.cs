/*
 * Loads a 195-size border texture chosen by clan, by whether borderType is 1, and by the no-level
 * flag.
 */
using UnityEngine;

public class CardBorder : MonoBehaviour {
	
	public UITexture ut_border;

	public virtual void UpdateBorder (DeckItemVO vo , Card.CardSizeT cardSize , bool bNoLevel = false)
	{
		TextureHelper.SetTexture (ut_border, TextureManager.Instance.GetCardBorder_195 (vo.clan, vo.borderType == 1, bNoLevel), false);
	}
}
