using UnityEngine;

/**
 * A crest emblem in one of the crest editor's emblem lists; a click tells EmblemViewManager (GuildEditCrestView.EmblemItemClick).
 */
public class CrestEmblemItem : CrestItemCommonBase
{
	public GDS_CrestEmblem vo;
	public GameObject EmblemViewManager;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnItemClick;
	}

	public static bool IsPremium(int emblemId)
	{
		GDS_CrestEmblem emblem = FindEmblem(emblemId);
		return emblem != null && emblem.IsPremium;
	}

	public void SetContent(GDS_CrestEmblem _vo, bool focused)
	{
		vo = _vo;
		SetFocused(focused);
		if (vo != null)
			LoadSmallImage(vo.CrestImageName, vo.Version);
	}

	private void OnItemClick(GameObject go)
	{
		if (EmblemViewManager != null && vo != null)
			EmblemViewManager.SendMessage("EmblemItemClick", vo);
	}

	/** sent by GuildEditCrestView to every emblem item when one is chosen */
	public void EmblemItemClick(GDS_CrestEmblem _vo)
	{
		SetFocused(vo != null && _vo != null && vo.CrestEmblemID == _vo.CrestEmblemID);
	}
}
