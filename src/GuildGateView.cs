/*
 * Lets the player choose between creating and joining a guild. Each button is enabled only when
 * the player's level meets the matching requirement in the GuildVO. Clicks are not handled here:
 * each button passes its action constant to actionHandler, and GuildGateMediator's handleAction
 * switches on these same strings.
 */
using UnityEngine;

using PrivetorLab.Core;

public class GuildGateView : MonoBehaviour {
    public const string AC_CREATE_BTN_CLICKED = "action_create_btn_clicked";
	public const string AC_JOIIN_BTN_CLICKED = "action_join_btn_clicked";
	public const string AC_CLOSE_BTN_CLICKED = "action_close_btn_clicked";

	public UILabel levelRestrLabel;
	public UILabel joinLevelRestrLabel;
	public UIImageButton createButton;
	public IActionHandler actionHandler;
	public UIImageButton joinButton;
	public GameObject closeButton;
	public UITexture bgMask;

	public GuildVO vo;


	// Use this for initialization
	void Awake () {
	}
	
	void Start () {
		UIEventListener.Get(joinButton.gameObject).onClick = new UIEventListener.VoidDelegate(OnJoinClicked);
		UIEventListener.Get(createButton.gameObject).onClick = new UIEventListener.VoidDelegate(OnCreateClicked);
		UIEventListener.Get(closeButton).onClick = new UIEventListener.VoidDelegate(OnCloseClicked);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetContent(GuildVO _vo){
		vo = _vo;
		int level = vo.playerInfo.level;
		// Creating and joining have separate level limits. For example, at level 10 with needLevel
		// 15 and joinNeedLevel 5, create is disabled with a red label while join stays enabled.
		bool bCanCreate = level >= vo.needLevel;
		
		levelRestrLabel.text = DataStr.getString("guild.new.joinLevelRestriction", vo.needLevel);
		levelRestrLabel.color = bCanCreate ? new Color(255f, 204f, 144f) : Color.red; 
		createButton.isEnabled = bCanCreate;
		
		bool bCanJoin = level >= vo.joinNeedLevel;

		// Both labels use the same text key and differ only in the level passed in.
		joinLevelRestrLabel.text = DataStr.getString("guild.new.joinLevelRestriction", vo.joinNeedLevel);
		joinLevelRestrLabel.color = bCanJoin ? new Color(255f, 204f, 144f) : Color.red; 
		joinButton.isEnabled = bCanJoin;
	}
	
	void OnCreateClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CREATE_BTN_CLICKED, null, this);
	}
	
	void OnJoinClicked(GameObject go)
	{
		actionHandler.handleAction(AC_JOIIN_BTN_CLICKED, null, this);
	}

	void OnCloseClicked(GameObject go)
	{
		actionHandler.handleAction(AC_CLOSE_BTN_CLICKED, null, this);
	}
}
