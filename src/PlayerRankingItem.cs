/*
 * Fills one ranking row from an ArenaRankingVO. It sets the rank text, name and points, the server
 * name on global lists, a medal for ranks 1 to 3, a score icon for some list types, hidden points
 * for tournaments, and a win text that takes priority. onViewClick opens the local player's own
 * info page, or asks for another player's info.
 */
using PrivetorLab.Core;
using PrideRo;
using UnityEngine;

public class PlayerRankingItem : MonoBehaviour
{

	public UILabel l_index;

	public UILabel l_name;

	public UILabel l_point;
	
	public UILabel l_servername;

	public UISprite icon_index;

	public UIImageButton btn_view;

	public IActionHandler actionHander;

	public UISprite bg;
    
	public UISprite defaultSpriteIcon;

	public OTA_UITexture dynamicIcon;

	protected ArenaRankingVO data;

	virtual public void SetContent (ArenaRankingVO _data, string type = "",int scoreItemId = -1 ,bool isGlobal = false,int globalranklimitation = -1)
	{
        if (_data == null)
        {
            // Null data returns early, leaving the previous content and data in place.
            return;
        }
		
		data = _data;

		var vo = _data;
		// On a global list with a positive limit, a rank past the limit shows as the limit with a
		// plus. For example, a limit of 100 and rank 150 show "100+". The [FFFFFF]...[-] tags are
		// NGUI color markup.
		if (isGlobal && globalranklimitation>0 && vo.rank > globalranklimitation) {

			l_index.text = "[FFFFFF]"+globalranklimitation+"+[-]";

		} else {
			l_index.text = "[FFFFFF]" + vo.rank + "[-]";
		}

		//使用排行榜的时候,里面的是[-1,120],现在需要变更为0,为无排名
		if (vo.rank <= 0) {
			l_index.text = "[FFFFFF]-[-]";
		}
		
		Utils.SetLabel (l_name, vo.name);
		Utils.SetLabel (l_point, vo.points);
	
		if (l_servername != null) {
			if (isGlobal) {
				Utils.SetLabel (l_servername, RealmInfo.GetWorldName (vo.serverId));
				// Global lists give the name a fixed width of 145 and shrink it to make room for
				// the server name. Local lists clear the server name and size the name to its
				// text.
				l_name.lineWidth = 145;
				l_name.shrinkToFit = true;
			} else {
				l_servername.text = string.Empty;
				l_name.lineWidth = 0;
				l_name.shrinkToFit = false;
				l_name.MakePixelPerfect ();
			}
		}
		
		// The medal shows only for ranks 1 to 3. For other ranks the switch leaves the old sprite
		// name, but the icon is hidden.
		icon_index.gameObject.SetActive (vo.rank <= 3 && vo.rank > 0);
		
		switch (vo.rank) {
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

			if (type == "cityEvent" || type == "worldBoss") {

				// The score icon is set only for cityEvent and worldBoss lists with scoreItemId >=
				// 0. The return value says whether the OTA texture or the default sprite should
				// show.
				bool isOta = Image_Helper.SetItemTexture (scoreItemId,ref dynamicIcon,ref defaultSpriteIcon);

				//先设置OTA之类的图标
				dynamicIcon.gameObject.SetActive(isOta);

                //除开上面那些,其他都设置成默认图片
                defaultSpriteIcon.gameObject.SetActive(!isOta);
			}
		}

		// Tournament rows hide both icons and the points label.
		if (type == "tournament") {
			dynamicIcon.gameObject.SetActive(false);
			defaultSpriteIcon.gameObject.SetActive(false);
			l_point.gameObject.SetActive(false);
		}

		// This runs last, so a non-empty win text overrides the earlier steps, including the
		// tournament hiding. It shows the victory sprite and puts the win text in the points
		// label.
		if (!string.IsNullOrEmpty (vo.win)) {
			defaultSpriteIcon.gameObject.SetActive(true);
			defaultSpriteIcon.spriteName = "arena_icon_victory";
			l_point.gameObject.SetActive(true);
			Utils.SetLabel (l_point, vo.win);
		}

	}
	

	protected void onViewClick ()
	{
		var pinfo = PlayerInfoProxy.GetPlayerInfo ();
		// The row counts as the local player only when both the uid, compared as a string, and the
		// server id match.
		if (data.uid.ToString () == pinfo.uid && data.serverId == pinfo.worldId) {
			ApplicationFacade.Instance.SendNotification ("module_player_info");
		} else {
			PlayerInfoProxy userinfoProxy = ApplicationFacade.Instance.RetrieveProxy ("PlayerInfoProxy") as PlayerInfoProxy;
			userinfoProxy.GetOtherPlayerInfo (data.uid.ToString (), data.serverId);
		}
	}
}
