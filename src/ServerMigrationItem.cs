/*
 * One row in the migration character list. SetContent keeps the VO for later selection, fills the
 * photo and labels, and points the row's button messages at the given listener object.
 */
using UnityEngine;

public class ServerMigrationItem : MonoBehaviour {
	public Card photo;
	public UILabel labelLevel;
	public UILabel labelName;
	public UILabel labelWorld;
	public UILabel labelVIP;
	public UILabel labelCards;
	public UILabel labelGems;
	
	public ServerMigrationItemVO data;
	
	public void SetContent(ServerMigrationItemVO vo,GameObject eventListener) {
		data = vo;
		
		UIButtonMessage btn = GetComponent<UIButtonMessage>();
		// A row without a UIButtonMessage still displays but sends no click messages.
		if (btn!=null){
			btn.target = eventListener;	
		}
		
		photo.setSmallCardId(vo.leaderCard.imgID, false, vo.leaderCard.IsFoil);
		labelLevel.text = "Lv"+vo.level;
		labelName.text = DataStr.getString("common.name")+" "+vo.name;
		labelWorld.text = DataStr.getString("common.world")+" "+RealmInfo.GetWorldName(vo.world);
		// A VIP level above zero is shown through the format string; zero or below shows the
		// inactive text instead.
		if (vo.vipLevel>0){
			labelVIP.text = DataStr.getString("vip.profile.title")+" "+DataStr.getString("vip.profile.des", vo.vipLevel);
		}else{
			labelVIP.text = DataStr.getString("vip.profile.title")+" "+DataStr.getString("vip.chrome.inactivity");
		}
		labelCards.text = DataStr.getString("datamigration.window.02")+" "+vo.star7Cnt;
		labelGems.text = DataStr.getString("datamigration.window.03")+" "+vo.gems;
	}
}
