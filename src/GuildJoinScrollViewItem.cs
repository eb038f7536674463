/*
 * A row in the guild search list that shows a guild's join rule and its league with win count.
 * Clicking a row highlights it and reports the guild to joinScrollViewManager through
 * ClickHappened. The manager then sends ClickHappened back to every row, and each row whose guild
 * rank differs removes its own highlight. Rank therefore acts as the row's identity, so rows with
 * equal ranks stay highlighted together.
 */
using UnityEngine;

public class GuildJoinScrollViewItem : GuildScrollViewItem {

	public EXT_UITiledSprite hightLightBGSprite;
	public UILabel ruleLabel;
	public UILabel leagueLabel;

	public GameObject joinScrollViewManager;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(gameObject).onClick = new UIEventListener.VoidDelegate(ItemClick);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void SetContent(GuildItem voValue){
		base.SetContent(voValue);

		// Unknown join types show the invite-only text and log an error.
		switch(voValue.joinType){
			case 1:
			PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.anyone"));
			break;
			case 2:
			PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.approval"));
			break;
			case 3:
			PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.invite"));
			break;
			default:
			PrideRo.Utils.SetLabel(ruleLabel, DataStr.getString("guild.rule.invite"));
			Debug.LogError("error join type! value: "+voValue.joinType);
			break;
		}
	
		// Formats as "stage(winTimes)". The win count is read from the inherited vo field, not
		// from voValue.
		leagueLabel.text = string.Format("{0}({1})", GvGInfo.GetStageName(voValue.stage), vo.winTimes);

	}

	public void ItemClick(GameObject go){
		hightLightBGSprite.gameObject.SetActive(true);
		joinScrollViewManager.SendMessage("ClickHappened", vo);
	}

	public void ClickHappened(GuildItem voValue){
		if(vo.rank != voValue.rank){
			hightLightBGSprite.gameObject.SetActive(false);
		}
	}

	public void UnClick(){
		hightLightBGSprite.gameObject.SetActive(false);
	}
}
