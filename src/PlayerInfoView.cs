using PrivetorLab.Core;
using UnityEngine;

/**
 * A player's profile: name, level and experience, stamina and mana, deck and battle records; one's own
 * profile can be renamed and opens the point dispatch, another player's shows his guild.
 */
public class PlayerInfoView : MonoBehaviour
{
	public IActionHandler actionHandler;

	public NameAndLevel nameAndLevel;
	public UILabel lb_uid;
	public UILabel lb_ap;
	public UILabel lb_bp;
	public UILabel lb_deck;
	public UILabel lb_pve;
	public UILabel lb_pvp;
	public UILabel lb_guild;
	public UIInput in_name;
	public GameObject btn_rename;
	/** opens the point dispatch */
	public GameObject btn_points;
	public NumberTip pointsTip;

	void Awake()
	{
		UIEventListener.Get(btn_rename).onClick = go => actionHandler.handleAction("ac_player_rename", in_name.text, this);
		UIEventListener.Get(btn_points).onClick = go => actionHandler.handleAction("ac_player_points", null, this);
	}

	/** self: one's own profile; guild: another player's guild, if any */
	public void SetContent(PlayerInfo info, bool self, OtherGuildInfo guild = null)
	{
		nameAndLevel.SetPlayerInfo(info);
		lb_uid.text = info.uid;
		lb_ap.text = info.curAP + "/" + info.maxAP;
		lb_bp.text = info.curBP + "/" + info.maxBP;
		lb_deck.text = info.deckATK + "/" + info.deckHP;
		lb_pve.text = info.pvewin.ToString();
		lb_pvp.text = info.pvpwin + "/" + info.pvplose;
		lb_guild.text = guild != null ? guild.guildName : string.Empty;
		in_name.gameObject.SetActive(self);
		in_name.text = info.name;
		btn_rename.SetActive(self);
		btn_points.SetActive(self);
		if (self)
		{
			pointsTip.SetContent(info.points);
		}
		else
		{
			pointsTip.gameObject.SetActive(false);
		}
	}
}
