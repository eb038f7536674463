/*
 * Shows the guild's war status and announcement on the guild main page. SetContent reads
 * gvgInfo.period to pick the state text, the enter button's label and whether it is enabled, then
 * fills league, promotion and demotion counts, loads the background and rebuilds the slide pages.
 * The enter button click is routed by the same period. Only memberType 1 can edit the
 * announcement; while editing, slide drag is off and the tween pauses, and cacheAnnu holds the
 * last shown or sent text so unchanged text is not sent again.
 */
using System;
using UnityEngine;

public class GuildMainPageView : BaseMainPageView
{
	public UILabel mLabelLevel;
	public UILabel mLabelPromote;
	public UILabel mLabelDemote;
	public UILabel mLabelState;
	public UILabel mLabelEnter;
	public UIImageButton mButtonEnter;
	public OTA_UITexture mOTABackground;
	private GuildVO mData;
    public GSlideView slideView;
    public UILabel annuLabel;
    public UIInput input;
    public PDragInput dragInput;
    protected bool _isEditing = false;
    public PEvent pEvent;
    public PResult pResutl;

    private string cacheAnnu = string.Empty;
    
    public override void SetContent(GuildVO vo) {
        // A null vo or gvgInfo is replaced by a new object, so the code below can read gvgInfo
        // without its own null checks.
        mData = vo ?? new GuildVO();
        mData.gvgInfo = mData.gvgInfo ?? new GvGInfo();

        switch (mData.gvgInfo.period) {
            case 1:
                mLabelState.text = DataStr.getString("gvg.main.status.desc.enroll");
                mLabelEnter.text = DataStr.getString("gvg.main.button.enter");
                // During period 1 only memberType 1 can press enter; OnButtonEnterClick then opens
                // the battle entry module.
                mButtonEnter.isEnabled = mData.guildInfo.memberType == 1;
                break;
            case 2:
                mLabelState.text = DataStr.getString("gvg.main.status.desc.match");
                mLabelEnter.text = DataStr.getString("gvg.main.button.enter");
                mButtonEnter.isEnabled = false;
                break;
            case 3: {
                // battleTime counts seconds from 1970-01-01; the base DateTime has Unspecified
                // kind, which ToLocalTime treats as UTC, so 86400 shows 1970/01/02 00:00:00 UTC in
                // local time.
                DateTime date3 = new DateTime(1970, 1, 1).AddSeconds(mData.gvgInfo.battleTime).ToLocalTime();
                mLabelState.text = DataStr.getString("gvg.main.status.desc.prepare", mData.gvgInfo.rivalGuild, date3.ToString("yyyy/MM/dd HH:mm:ss"));
                mLabelEnter.text = DataStr.getString("gvg.main.button.enter");
                mButtonEnter.isEnabled = true;
                break;
            }
            case 4: {
                DateTime date4 = new DateTime(1970, 1, 1).AddSeconds(mData.gvgInfo.battleTime).ToLocalTime();
                mLabelState.text = DataStr.getString("gvg.main.status.desc.beforebattle", mData.gvgInfo.rivalGuild, date4.ToString("yyyy/MM/dd HH:mm:ss"));
                mLabelEnter.text = DataStr.getString("gvg.main.button.enter");
                mButtonEnter.isEnabled = false;
                break;
            }
            case 5: {
                mLabelState.text = DataStr.getString("gvg.main.status.desc.duringbattle", mData.gvgInfo.rivalGuild);
                // Only period 5 uses the arena battle label; OnButtonEnterClick then requests the
                // opponent's building info.
                mLabelEnter.text = DataStr.getString("arena.battle");
                mButtonEnter.isEnabled = true;
                break;
            }
            case 6:
                mLabelState.text = DataStr.getString("gvg.main.status.desc.afterbattle", mData.gvgInfo.rivalGuild);
                mLabelEnter.text = DataStr.getString("gvg.main.button.enter");
                mButtonEnter.isEnabled = false;
                break;
            case 7:
                mLabelState.text = DataStr.getString("gvg.main.status.desc.award");
                mLabelEnter.text = DataStr.getString("gvg.main.button.enter");
                mButtonEnter.isEnabled = false;
                break;
            default:
                mLabelState.text = DataStr.getString("gvg.main.status.desc.notEnroll");
                mLabelEnter.text = DataStr.getString("gvg.main.button.enter");
                mButtonEnter.isEnabled = false;
                break;
        }
        mLabelLevel.text = DataStr.getString("gvg.main.league") + ":" + mData.gvgInfo.stageName;
        // Counts are shown as current/full, e.g. current 2 and full 5 give "2/5".
        string text = string.Format("{0}/{1}", mData.gvgInfo.currentRise, mData.gvgInfo.fullRise);
        mLabelPromote.text = DataStr.getString("gvg.main.promote.remain", text);
        string text2 = string.Format("{0}/{1}", mData.gvgInfo.currentSink, mData.gvgInfo.fullSink);
        mLabelDemote.text = DataStr.getString("gvg.main.demote.remain", text2);
        mOTABackground.SetMiscRes("guild_war", false, AssetPoolId.GVG_OTHERS, true, OnLoadedOTABackground);
        UpdatePages();
    }

	private void OnLoadedOTABackground(Texture t = null)
	{
		if (!(t == null))
		{
			// Period 0 gets the gray shader and any other period the colored one; a new Material
			// is made for each loaded texture.
			Shader shader = Shader.Find((mData.gvgInfo.period != 0) ? "Unlit/Transparent Colored" : "Unlit/Transparent Colored (Gray)");
			mOTABackground.texture.material = new Material(shader);
			mOTABackground.texture.material.mainTexture = t;
		}
	}

	private void OnButtonEnterClick(GameObject go)
	{
		// Periods 1, 3 and 5 act, the same periods in which SetContent can enable the button; any
		// other period does nothing.
		switch (mData.gvgInfo.period)
		{
		case 1:
			// The entry module receives the time ID and the battle time zone as a two-element
			// array.
			ApplicationFacade.Instance.SendNotification("module_new_guild_battle_entry", new object[2]
			{
				mData.gvgInfo.timeID,
				mData.gvgInfo.battleTimeZone
			});
			break;
		case 3:
			NewGvGProxy.Instance.RequestOwnBuildingInfo();
			break;
		case 5:
			NewGvGProxy.Instance.RequestOppBuildingInfo();
			break;
		}
	}

	private void OnButtonShopClick(GameObject go)
	{
		ShopView.openIdx = 2;
		(ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy).GetShopList();
	}

	private void OnButtonHelpClick(GameObject go)
	{
		ApplicationFacade.Instance.SendNotification("module_feature_help", HelpPages.HELP_TYPE.GVG_BATTLE);
	}

    protected void UpdatePages() {
        if (mData != null) {
            // Editing is cleared before the rebuild so slide drag is turned back on.
            isEditing = false;
            slideView.Init();
            UpdateAnnounce();
            UpdateEvents();
            UpdateResult();
        }
    }

    protected void UpdatePageTick() {
    }

    void Update() {
        // Recomputed every frame: the slide tween is paused while the event panel is pressed or
        // the announcement is being edited.
        slideView.tweenPaused = pEvent.eventDragPanel.isPressDown || isEditing;
    }

    protected bool isEditing {
        get { return _isEditing; }
        set {
            _isEditing = value;
            // Drag stays off for the whole edit and comes back when editing ends.
            slideView.enableDrag = !_isEditing;
        }
    }

    protected void UpdateAnnounce() {
        var vo = mData;

        // A null or empty announcement shows the default text, which OnDescSubmit later declines
        // to send.
        if (vo.guildInfo.announcement != null && vo.guildInfo.announcement.Length > 0) {
            annuLabel.text = vo.guildInfo.announcement;
        }
        else {
            annuLabel.text = DataStr.getString("guild.main.announcement");
        }

        // For anyone other than memberType 1 the input is disabled and dragInput gets null, so no
        // input is attached.
        if (vo.guildInfo.memberType == 1) {
            input.enabled = true;
            dragInput.input = input;
        }
        else {
            input.enabled = false;
            dragInput.input = null;
        }
        annuLabel.gameObject.SetActive(true);
        cacheAnnu = annuLabel.text;
    }

    private void OnDescSubmit(string input) {
        isEditing = false;
        Debug.Log("OnDescSubmit:" + input);
        // Text is sent only when it differs from cacheAnnu and from the default text; updating
        // cacheAnnu afterwards stops the same text from being sent twice.
        if (input != cacheAnnu && input != DataStr.getString("guild.main.announcement")) {
            GuildProxy gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
            gp.editGuildAnnoumcement(mData.guildInfo.id.ToString(), input);
            cacheAnnu = input;
        }
    }


    private void OnStartInput(UIInput input) {
        // Starting input turns slide drag off until a submit or UpdatePages clears isEditing.
        isEditing = true;
    }

    protected void UpdateEvents() {
        pEvent.UpdateEvents(mData);
    }

    protected void UpdateResult() {
        pResutl.UpdateResult(null);
        slideView.UpdateDot();
    }
}
