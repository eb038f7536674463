/*
 * Fills one ranking row either for a player or for a guild, and stores which kind in mTag so
 * onViewClick opens the matching profile. A rank of 1 to 3 shows a medal sprite, and a rank of
 * zero or below shows a dash. When a score item id is given, the row shows that item's texture, or
 * the default sprite icon if the texture cannot be set.
 */
using UnityEngine;
using PrideRo;
using PrivetorLab.Core;

public class CastlePlayerRankingItem : MonoBehaviour {
	public UILabel l_index;
	public UILabel l_name;
	public UILabel l_point;
	public UILabel l_realm;
	public UISprite icon_index;
	public UIImageButton btn_view;
	public UISprite bg;
	public PrivetorLab.Core.IActionHandler actionHander;

	public UISprite defaultSpriteIcon;
	public OTA_UITexture dynamicIcon;

	protected string mTag;
	protected ArenaRankingVO data;
	protected CastleGuildRankVO mGuildRank;

	public virtual void SetContent(ArenaRankingVO rvo, int scoreItemId = -1) {
		mTag = "solo";
		this.data = rvo;
		// The view button is enabled only when there is data. A null rvo returns here and leaves
		// the labels from the row's previous use.
		btn_view.isEnabled = rvo != null;
		if (rvo == null) {
			return;
		}
		l_index.text = "[FFFFFF]" + rvo.rank + "[-]";
		if(rvo.rank <= 0) {
			l_index.text = "[FFFFFF]-[-]";
		}
		l_name.SetLabel(rvo.name);
		l_point.SetLabel(rvo.points);
		l_realm.SetLabel(string.Empty);
		icon_index.gameObject.SetActive(rvo.rank <= 3 && rvo.rank > 0);
		switch (rvo.rank) {
		case 1:
			icon_index.spriteName = "battle_icon_medal_gold";
			break;
		case 2:
			icon_index.spriteName = "battle_icon_medal_silver";
			break;
		case 3:
			icon_index.spriteName = "battle_icon_medal_cuprum";
			break;
		}

		// A negative scoreItemId, which is the default, leaves both icons untouched. Otherwise
		// SetItemTexture's result decides which icon is visible.
		if (scoreItemId >= 0) {
			bool result = Image_Helper.SetItemTexture(scoreItemId, ref this.dynamicIcon, ref this.defaultSpriteIcon);
			dynamicIcon.gameObject.SetActive(result);
			defaultSpriteIcon.gameObject.SetActive(!result);
		}
	}

	public virtual void SetGuildRankContent(CastleGuildRankVO gvo, int scoreItemId) {
		mTag = "guild";
		this.mGuildRank = gvo;
		btn_view.isEnabled = gvo != null;
		// A null guild row shows dashes and the realm name of the player's own world, which
		// GetRealmString(-1) supplies.
		if (gvo == null) {
			l_index.text = "[FFFFFF]-[-]";
			l_name.text = string.Empty;
			l_point.text = "[FFFFFF]-[-]";
			icon_index.gameObject.SetActive(false);
			l_realm.SetLabel(GetRealmString(-1));
			l_name.SetLabel("-");
			return;
		}
		l_realm.SetLabel( GetRealmString(gvo.worldId) );
		if(gvo.rank <= 0) {
			l_index.text = "[FFFFFF]-[-]";
		} else {
			l_index.text = "[FFFFFF]" + gvo.rank + "[-]";
		}
		l_name.SetLabel(gvo.guildName);
		l_point.SetLabel(gvo.points);
		icon_index.gameObject.SetActive(gvo.rank <= 3 && gvo.rank > 0);

		switch (gvo.rank) {
		case 1:
			icon_index.spriteName = "battle_icon_medal_gold";
			break;
		case 2:
			icon_index.spriteName = "battle_icon_medal_silver";
			break;
		case 3:
			icon_index.spriteName = "battle_icon_medal_cuprum";
			break;
		}
		if (scoreItemId >= 0) {
			bool result = Image_Helper.SetItemTexture(scoreItemId, ref this.dynamicIcon, ref this.defaultSpriteIcon);
			this.dynamicIcon.gameObject.SetActive(result);
			this.defaultSpriteIcon.gameObject.SetActive(!result);
		}
	}

	/// <summary>
	/// A non-positive id falls back to ApplicationVO.world parsed as an integer, and to 1 if that
	/// parse throws.
	/// </summary>
	private string GetRealmString(int realmId) {
		try{
			if (realmId <= 0) {
				realmId = int.Parse(ApplicationVO.world);
			}
		} catch {
			realmId = 1;
		}
		string name = RealmInfo.GetWorldName(realmId);
		return name;
	}

	protected void onViewClick() {
		if (mTag == "solo") {
			PlayerInfoProxy pp = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
			// Only a player row with data and a positive uid asks for that player's info.
			if (data != null && !string.IsNullOrEmpty(data.uid.ToString()) && data.uid > 0) {
				pp.GetOtherPlayerInfo(data.uid.ToString(), -1);
			}
		}
		else if (mTag == "guild") {
			// A guild row sends the rank's guildItem along with the open-profile notification.
			ApplicationFacade.Instance.SendNotification("notification_guild_open_profile", mGuildRank.guildItem);
		}
	}
}
