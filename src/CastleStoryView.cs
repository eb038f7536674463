using UnityEngine;
using PrivetorLab.Core;

/**
 * The castle siege story, told for the player's faction; closing it goes on to where it was opened from.
 */
public class CastleStoryView : MonoBehaviour
{
	public const string AC_CLOSE = "ac_close";

	public UISprite clanSprite;
	public UILabel factionLabel;
	public GameObject closeButton;
	public IActionHandler actionHandler;

	void Start()
	{
		UIEventListener.Get(closeButton).onClick = OnCloseClicked;
	}

	public void SetContent(int clan)
	{
		clanSprite.spriteName = CastleMarcher.GetCastleClanSprite(clan, false);
		factionLabel.text = CastleMarcher.GetFactionName(clan);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE, null, this);
	}
}
