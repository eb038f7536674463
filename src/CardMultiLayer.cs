using UnityEngine;

/// <summary>
/// A big card drawn in several layers (DeckItemVO.resType 1): the card itself, then extra picture layers
/// loaded as misc art named "&lt;imgID&gt;_&lt;layer number&gt;" (1 = the layer right above the card).
/// </summary>
public class CardMultiLayer : MonoBehaviour
{
	public Card card;
	public OTA_UITexture[] layers;

	public void SetContent(DeckItemVO vo)
	{
		if (card == null)
		{
			card = GetComponentInChildren<Card>();
		}
		card.SetContent(vo);
		if (layers == null || vo == null)
		{
			return;
		}
		for (int i = 0; i < layers.Length; i++)
		{
			layers[i].SetMiscRes(vo.imgID + "_" + (i + 1));
		}
	}
}
