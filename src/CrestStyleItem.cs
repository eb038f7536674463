using UnityEngine;

/**
 * A crest style (shape) in the crest editor's style list; a click tells StyleViewManager (GuildEditCrestView.CrestStyleItemClicked).
 */
public class CrestStyleItem : CrestItemCommonBase
{
	public GDS_CrestStyle vo;
	public GameObject StyleViewManager;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnItemClick;
	}

	public static bool IsPremium(int styleId)
	{
		GDS_CrestStyle style = FindStyle(styleId);
		return style != null && style.IsPremium;
	}

	public void SetContent(GDS_CrestStyle _vo, bool focused)
	{
		vo = _vo;
		SetFocused(focused);
		if (vo != null)
			LoadSmallImage(vo.CrestStyleImageName, vo.Version);
	}

	private void OnItemClick(GameObject go)
	{
		if (StyleViewManager != null && vo != null)
			StyleViewManager.SendMessage("CrestStyleItemClicked", vo);
	}

	/** sent by GuildEditCrestView to every style item when one is chosen */
	public void CrestStyleItemClicked(GDS_CrestStyle _vo)
	{
		SetFocused(vo != null && _vo != null && vo.CrestStyleID == _vo.CrestStyleID);
	}
}
