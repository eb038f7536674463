using UnityEngine;
using PrivetorLab.Core;

/**
 * The marching part of the castle world map: the player's marcher, whose destination the minimap changes
 * (the new route is drawn and saved on the server).
 */
public class CastleMarchingView : MonoBehaviour
{
	public IActionHandler actionHandler;
	public CastleMarcher marcher;
	/** where the marcher's route is kept (CastleMarcher looks it up by name beside itself) */
	public GameObject RouteRoot;
	public CastleMinimap minimap;
	public UILabel destinationLabel;
	public UILabel progressLabel;
	public GameObject marchButton;
	public GameObject minimapButton;

	void Start()
	{
		UIEventListener.Get(marchButton).onClick = OnMarchClicked;
		UIEventListener.Get(minimapButton).onClick = OnMinimapClicked;
	}

	public void SetContent(CastleSiegeVO vo)
	{
		minimap.marchingParent = this;
		minimap.gameObject.SetActive(false);
		marcher.SetContent(vo);
		ShowProgress();
	}

	/** The destination's name and how far the marcher got towards it. */
	public void ShowProgress()
	{
		destinationLabel.text = marcher.GetTerminalCastleName();
		progressLabel.text = marcher.GetMoveProgress() + "%";
	}

	public void ShowMinimap(CastleBaseStatusVO vo)
	{
		minimap.gameObject.SetActive(true);
		minimap.SetContent(vo, marcher.ReachedCastleID);
	}

	public void ChangeDestination(string castleId)
	{
		if (marcher == null || string.IsNullOrEmpty(castleId))
			return;
		marcher.SetCastleDestination(castleId);
		marcher.SaveDest();
	}

	void OnMarchClicked(GameObject go)
	{
		actionHandler.handleAction("ac_march", null, this);
	}

	void OnMinimapClicked(GameObject go)
	{
		actionHandler.handleAction("ac_minimap", null, this);
	}
}
