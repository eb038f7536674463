/*
 * Shows one row of the guild member list. SetContent fills the name, the title from the guild's
 * aliases, one stat chosen by rankType, the last-login text and the flag. Clicking the row
 * highlights it and sends ClickHappened with this row's vo to memberScrollViewManager. The members
 * page then sends ClickHappened back to every row, and rows whose rank differs from the clicked
 * one drop their highlight.
 */
using System;
using PrideRo;
using UnityEngine;

public class GuildMemberScrollViewItem : MonoBehaviour
{
	/// <summary>
	/// Static, so one value is shared by all rows; OnDistory sets it back to 0.
	/// </summary>
	public static int indexInList = 0;

	public GuildMemberVO vo;

	public UISprite rankSprite;
	public UILabel nameLabel;
	public UILabel titleLabel;
	public UILabel mightLabel;
	public UILabel lastLoginLabel;
    public UISlicedSprite hightLightBGSprite;
	public OTA_UITexture otaFlag;

	public GameObject memberScrollViewManager;

	public enum ListType{
		Might,
		LastLoginTime
	}

	// Use this for initialization
	void Start () {
		UIEventListener.Get(gameObject).onClick = OnChoosed;
	}

	/// <summary>
	/// Acts only on true, so passing false does not undo an earlier color change or highlight.
	/// </summary>
	public void IsMe( bool me ) {
		if (me) {
			nameLabel.color = new Color( 0.043137256f,
			                        0.8509804f,
			                        0.3529412f );
			hightLightBGSprite.gameObject.SetActive( true );
		}
	}


	void OnEnable(){
		if (!otaFlag.IsLoaded ()) {
			otaFlag.gameObject.SetActive (false);
		}
	}

	void OnDistory ()
	{
		indexInList = 0;
	}

	/// <summary>
	/// A null voValue keeps the vo the row already had.
	/// </summary>
	public void SetContent( GuildMemberVO voValue, GuildInfo gi, int rankType  )
	{
		if (voValue != null) {
			vo = voValue;
		}
		
		if (rankSprite != null) {
			rankSprite.gameObject.SetActive( true );
			int rank = vo.rank;
			rankSprite.spriteName = "battle_icon";
		}
		nameLabel.text = vo.name;
		if (titleLabel != null) {
			// memberType 1 is the leader, 2 an officer, and any other value a member. The guild's
			// alias is used when it is non-empty; otherwise the localized default title is shown.
			switch ( vo.memberType ) {
				case 1:
				Utils.SetLabel( titleLabel, (gi.leaderAlias!=null && gi.leaderAlias.Length>0 ? gi.leaderAlias : DataStr.getString("guild.title.leader")) ); 
				break;
				case 2:
				Utils.SetLabel( titleLabel, (gi.officerAlias!=null && gi.officerAlias.Length>0 ? gi.officerAlias : DataStr.getString("guild.title.officer")) ); 
				break;
				case 3:
				Utils.SetLabel( titleLabel, (gi.memberAlias!=null && gi.memberAlias.Length>0 ? gi.memberAlias : DataStr.getString("guild.title.member")) ); 
				break;
				default:
				Utils.SetLabel( titleLabel, (gi.memberAlias!=null && gi.memberAlias.Length>0 ? gi.memberAlias : DataStr.getString("guild.title.member")) ); 
				break;
			}
		}
		// rankType picks the stat: 0 level, 1 and 2 might (life, weekly), 3 and 4 donations, 5 and
		// 6 points. For example, rankType 2 shows mightWeekly, and any other value leaves the
		// label empty.
		switch (rankType) {
			case 0:
			mightLabel.text = vo.level.ToString();
			break;
			case 1:
			mightLabel.text = vo.mightLife.ToString();
			break;
			case 2:
			mightLabel.text = vo.mightWeekly.ToString();
			break;
			case 3:
			mightLabel.text = vo.donateLife.ToString();
			break;
			case 4:
			mightLabel.text = vo.donateWeekly.ToString();
			break;
			case 5:
			mightLabel.text = vo.pointsLife.ToString();
			break;
			case 6:
			mightLabel.text = vo.pointsWeekly.ToString();
			break;
			default:
			mightLabel.text = string.Empty;
			break;
		}

        SetLastLoginLabel();

		// The resource name is built from flagId, so flagId 7 loads "flag_7".
		otaFlag.SetMiscRes( "flag_" + vo.flagId.ToString(), false, AssetPoolId.FLAG, true, null );

	}


	public void SetType( GuildMemberScrollViewItem.ListType t ){
		switch( t ){
		case global::GuildMemberScrollViewItem.ListType.Might:
			break;
		case global::GuildMemberScrollViewItem.ListType.LastLoginTime:
			break;
		}
	}

	/// <summary>
	/// lastLogin is a Unix time compared against UTC now. For example, 12 days gives the fixed ago3
	/// text, 2.7 days gives 2 days, and 5.5 hours gives 5 hours. Under one hour, including a login
	/// time in the future, gives lastLogin_0.
	/// </summary>
	public void SetLastLoginLabel(){
		if ( vo == null || lastLoginLabel == null) {
			return;
		}

		DateTime dtNow = DateTime.UtcNow;
		DateTime dtGetTime = vo.lastLogin.fromUnixTime_UTC();
		TimeSpan ts = dtNow - dtGetTime;
		int val = 0;
		if ( ts.TotalDays > 9f ) {
			lastLoginLabel.text = DataStr.getString("guild.members.lastLogin_ago3");
		}else if (ts.TotalDays >= 1f) {
			val = Mathf.FloorToInt( (float)ts.TotalDays );
			lastLoginLabel.text = DataStr.getString("guild.members.lastLogin_ago", val );
		} else if (ts.TotalHours >= 1) {
			val = Mathf.FloorToInt( (float)ts.TotalHours );
			lastLoginLabel.text = DataStr.getString("guild.members.lastLogin_ago2", val );
		} else {
			lastLoginLabel.text = DataStr.getString("guild.members.lastLogin_0");
		}
	}

	public void OnChoosed( GameObject go ){
		hightLightBGSprite.gameObject.SetActive (true);
		if (memberScrollViewManager != null) {
			memberScrollViewManager.SendMessage( "ClickHappened", vo );
		}
	}

	/// <summary>
	/// Rows are matched by rank, not uid, so every row sharing the clicked rank keeps its
	/// highlight.
	/// </summary>
	public void ClickHappened( GuildMemberVO voValue ){
		if (vo.rank != voValue.rank) {
			hightLightBGSprite.gameObject.SetActive (false);
		}
	}

	public void UnClick(){
		hightLightBGSprite.gameObject.SetActive (false);
	}
}
