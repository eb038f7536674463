using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

/**
 * The castle siege world map; castleVo is the event's state it shows, whose marcher position CastleMarcher keeps up to date.
 * The castles are made from the event's data; tapping one makes it the marcher's destination (the side bar then offers
 * the march, or entering the castle the marcher stands at).
 */
public class CastleWorldMapView : MonoBehaviour
{
	public static CastleSiegeVO castleVo;

	public IActionHandler actionHandler;
	public UIDraggablePanel mapPanel;
	public CastleMarcher marcher;
	/** where the marcher's route is drawn (CastleMarcher looks it up by name beside itself) */
	public GameObject RouteRoot;
	public GameObject castleRoot;
	public GameObject castlePrefab;
	public CastleSiegePvPInfo pvpInfo;
	public GameObject rankButton;
	public CastlePVPRankingDialog rankingDialog;

	private Dictionary<string, GameObject> castles = new Dictionary<string, GameObject>();

	void Start()
	{
		UIEventListener.Get(rankButton).onClick = OnRankClicked;
	}

	public void SetContent(CastleSiegeVO vo)
	{
		castleVo = vo;
		marcher.SetContent(vo, this);
		PlayerInfo info = PlayerInfoProxy.Instance().data;
		pvpInfo.SetContent(info.kingdom, info.pvp, vo.eventLeftSecs);

		if (castles.Count == 0 && CastleMarcher.s_CastleGDS != null && CastleMarcher.s_CastleGDS.castleList != null)
		{
			foreach (GDS_CastleInfo castle in CastleMarcher.s_CastleGDS.castleList)
			{
				GameObject go = NGUITools.AddChild(castleRoot, castlePrefab);
				go.name = "castle_" + castle.id;
				go.transform.localPosition = CastleSiegeProxy.GetCastlePosition(castle.id);
				UIEventListener listener = UIEventListener.Get(go);
				listener.parameter = castle.id.ToString();
				listener.onClick = OnCastleClicked;
				castles[castle.id.ToString()] = go;
			}
		}
	}

	/** Centres the map on the castle. */
	public void FocusCastle(string castleId)
	{
		SpringPanel.Begin(mapPanel.gameObject, -CastleSiegeProxy.GetCastlePosition(int.Parse(castleId)), 8f);
	}

	/** Centres the map on the marcher. */
	public void FocusMarcher()
	{
		SpringPanel.Begin(mapPanel.gameObject, -marcher.Pos, 8f);
	}

	public void ShowRanking(ArenaRankingListVO vo)
	{
		rankingDialog.avo = vo;
		rankingDialog.gameObject.SetActive(true);
		rankingDialog.setList();
	}

	void OnCastleClicked(GameObject go)
	{
		marcher.SetCastleDestination(UIEventListener.Get(go).parameter as string);
	}

	void OnRankClicked(GameObject go)
	{
		actionHandler.handleAction("ac_rank", null, this);
	}
}
