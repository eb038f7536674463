/*
 * Renders one guild row in a ranking list (medal, name, might, member count and flag) and reports
 * taps to scrollViewManager through SendMessage.
 */
using UnityEngine;

public class GuildScrollViewItem : MonoBehaviour {

	public GuildItem vo;
	public UISprite rankSprite;
	public UILabel rankLabel;			
	public UILabel nameLabel;
	public UILabel membersLabel;		
	public UILabel mightLabel;	
	
	public GameObject scrollViewManager;
	
	public OTA_UITexture otaFlag;
	
	public static int indexInList = 0;
	
	// Use this for initialization
	void Start () {
		UIEventListener.Get (gameObject).onClick = LBItemClick;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnDistory()
	{
		indexInList = 0;
	}
	
	public virtual void SetContent(GuildItem voValue)
	{
		// A null argument keeps the previous vo and just redraws it.
		if(voValue != null)
		{
			vo = voValue;
		}			
		rankLabel.text = vo.rank.ToString();
		rankSprite.gameObject.SetActive(true);
		// Ranks 1 to 3 get gold, silver and cuprum medals; any other rank uses the generic icon.
		switch(vo.rank)
		{
		case 1:
			rankSprite.spriteName = "battle_icon_medal_gold";
			break;
		case 2:
			rankSprite.spriteName = "battle_icon_medal_silver";
			break;
		case 3:
			rankSprite.spriteName = "battle_icon_medal_cuprum";
			break;
		default:
			rankSprite.spriteName = "battle_icon";
			break;
		}
		nameLabel.text = vo.name;
		mightLabel.text = vo.mights.ToString();
		// Shows members over capacity; for example, 12 and 30 give "12/30".
		membersLabel.text = vo.members + "/" + vo.maxMember;
		if(otaFlag != null)
		{
			otaFlag.SetMiscRes("flag_" + vo.flagId, false, AssetPoolId.FLAG, true, null);
  		}
	}
	
	public void LBItemClick(GameObject go)
	{
		// Sends the row's data item, not the GameObject, to the manager's LBItemClick.
		scrollViewManager.SendMessage("LBItemClick", vo);
	}
}
