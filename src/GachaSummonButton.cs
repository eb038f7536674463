using UnityEngine;

/** The summon button of a gacha dialog: holds the gacha it draws and reports NGUI clicks on it to clickHandler. */
public class GachaSummonButton : MonoBehaviour
{
	public System.Action<GachaItemVO> clickHandler;

	private GachaItemVO gachaItem;

	public void SetContent(GachaItemVO vo)
	{
		gachaItem = vo;
	}

	void OnClick()
	{
		if (clickHandler != null && gachaItem != null)
		{
			clickHandler(gachaItem);
		}
	}
}
