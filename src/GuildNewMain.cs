/*
 * Guild main page with tabbed sections (war, base, class, boss, schedule), an auto-sliding
 * carousel and an editable announcement. SetContent must run first: it fetches the application
 * proxy, caches the war info, fills the war and schedule sections and the carousel, and loads the
 * section backgrounds. While the page is enabled, OnSecondTick refreshes the war countdown labels
 * each second and requests fresh guild data when the war's end time passes. The schedule section
 * lists selectable war hours converted to the device's local time and sends the leader's choice
 * through GvGProxy. OnTimeChange then applies it once confirmed.
 */
using UnityEngine;
using System.Collections.Generic;
using PrideRo;

public class GuildNewMain : BaseMainPageView
{
    /// <summary>
    /// Tab ids double as indexes into checkBoxList and goList, which are walked in parallel.
    /// </summary>
    const int TAB_War = 0;
    const int TAB_Base = 1;
    const int TAB_Class = 2;
    const int TAB_Boss = 3;
    const int TAB_Schedule = 4;


	public UICheckbox[] checkBoxList;
	public GameObject[] goList;
    public GameObject frameBG;
    public GameObject clickBG;

    protected int curTabIndex = TAB_War;



    public GuildVO guildVO { get; protected set; }

    protected ApplicationProxy appProxy;
    


//Tab OnClick---------------------------------------
    void Start()
    {
       
    }

    /// <summary>
    /// The per-second tick starts half a second after enabling. Backgrounds are reloaded here only
    /// once content exists; the first load happens in SetContent.
    /// </summary>
    void OnEnable() {
        InvokeRepeating("OnSecondTick", 0.5f, 1);

        if (guildVO != null) {
            SetOTA();
        }

    }

    void OnDisable() {
        CancelInvoke("OnSecondTick");
    }

    void SetOTA() {
        Debug.Log("SET OTA");
        InitWar();
        InitBase();
        InitClass();
        InitBoss();
    }


   

    /// <summary>
    /// Uncheck events are skipped. The loop takes the last checked box as the current tab and shows
    /// only the matching goList entry, so goList must be at least as long as checkBoxList.
    /// </summary>
    public void OnCheckClick(bool check) {
        if (!check) {
            return;
        }
        for (int i = 0; i < checkBoxList.Length; i++) {
            if (checkBoxList[i].isChecked) {
                curTabIndex = i;
            }
            goList[i].SetActive(checkBoxList[i].isChecked);
        }
        OnTabActived(curTabIndex);
    }

    public void EnterBattleGround() {
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
		proxy.GetBattleGroundData(1);
    }
    /// <summary>
    /// The FTE notification is always sent first. When the FTE server is enabled, no tab action
    /// follows. Boss and schedule clicks do nothing.
    /// </summary>
    public void OnTabClick() {
		Debug.Log ("click Tab");
        StartGVGWarFTE();
        if (DServerConnection.enableFTEServer) return;

        switch (curTabIndex) {
            case TAB_War:
                EnterBattleGround ();
                break;
            case TAB_Base:
				GvGProxy GvG_proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
				GvG_proxy.EnterGvGBase ();
                break;
            case TAB_Class:
                guildProxy.SendNotification("module_class_view");
                break;
            case TAB_Boss:
                break;
        }
    }

    public void OnHelpClick() {
        switch (curTabIndex) {
            case TAB_Base:
                ApplicationFacade.Instance.SendNotification("module_feature_help", HelpPages.HELP_TYPE.GVG_BASE);
                break;
            case TAB_Class:
                ApplicationFacade.Instance.SendNotification("module_feature_help", HelpPages.HELP_TYPE.GVG_CLASS);
                break;
            case TAB_War:
                ApplicationFacade.Instance.SendNotification("module_feature_help", HelpPages.HELP_TYPE.GVG_BATTLE);
                break;
        }
        Debug.Log("Help Click:" + curTabIndex);
    }

    public void OnTabActived(int idx) {
        switch (idx) {
            case TAB_War:
                break;
            case TAB_Base:
                break;
            case TAB_Class:
                break;
            case TAB_Boss:
                break;
            case TAB_Schedule:
                UpdateSchedule();
                break;
        }
    }
    /// <summary>
    /// The page itself becomes the sender when none is given. Nothing is sent if the parent view or
    /// its handler is missing.
    /// </summary>
    protected virtual void SendActionToHander(string action, object data = null, object sender = null) {
        if (parentView != null && parentView.actionHandler != null) {
            parentView.actionHandler.handleAction(action, data, sender == null ? this : sender);
        }
    }
    /// <summary>
    /// appProxy is fetched first because the tick and war timers do nothing without it. warInfo is
    /// cached before UpdateWar, which switches on warInfo.status.
    /// </summary>
    public override void SetContent(GuildVO vo) {
        appProxy = ApplicationFacade.Instance.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
        guildVO = vo;
        warInfo = vo.warInfo;
        UpdateWar();
        UpdateSchedule();
        
        UpdatePages();
        SetOTA();
    }
//OnSecondTick----------------------------------------

    protected void OnSecondTick() {
        if (appProxy == null) return;
        UpdatePageTick();
        switch (curTabIndex) {
            case TAB_War:
                UpdateWarTime();
                break;
        }
        
    }
//-----------------------------------------------------

    public GuildProxy guildProxy {
        get {
            if (gp == null) {
                gp = ApplicationFacade.Instance.RetrieveProxy("GuildProxy") as GuildProxy;
            }
            return gp;
        }
    }

//WAR=================================================
#region WAR

    public OTA_UITexture ota_warBG;

    public GameObject goCost;
    public UILabel lCost;
    public UILabel lTime1;
    public UILabel lTime2;
    public UIImageButton goJoinWar;
    public UIImageButton goReward;

    public UILabel lWarPageText;

    protected GuildWarInfo warInfo = null;
    
    GuildProxy gp;
    private bool isLastWin;

    protected void InitWar() {
        
        // UpdateWarBG is passed as the load callback so the colour or gray shader is applied to
        // the texture once it arrives.
        ota_warBG.SetMiscRes("guild_war", false, AssetPoolId.GVG_OTHERS, true, UpdateWarBG);
    }

    /// <summary>
    /// Called without a texture, as UpdateWar does, it returns at once. A new material is built on
    /// every call that passes a texture.
    /// </summary>
    protected void UpdateWarBG(Texture t = null) {
        Shader shader = null;
        if (t == null) {
            return;
        }
        if (isLastWin) {
            shader = Shader.Find("Unlit/Transparent Colored");
        } else {
            shader = Shader.Find("Unlit/Transparent Colored (Gray)");
        }
        ota_warBG.texture.material = new Material(shader);
        ota_warBG.texture.material.mainTexture = t;
    }
    public UILabel lBtnText;

    /// <summary>
    /// isLastWin drives the background shader: it is false with no result or no war info, and false
    /// when the last result is STATUS_LOSE. The cost group is shown only while the war has started
    /// and the guild has not entered. The join and reward buttons are enabled only when warInfo
    /// exists.
    /// </summary>
    protected void UpdateWar() {
        isLastWin = true;

		if(guildVO.warResult == null || guildVO.warInfo == null)
		{
			isLastWin = false;
            lBtnText.text = DataStr.getString("gvg.guildMainPageBattleground.btn.enter");
            lWarPageText.text = DataStr.getString("gvg.guildMainPageBattleground.text.noSeason");
		}
		else
		{
			isLastWin = guildVO.warResult.status != GuildWarEndInfo.STATUS_LOSE;
            lWarPageText.text = DataStr.getString("gvg.guildMainPageBattleground.title.battlecontent");
            switch (warInfo.status) {
                case GuildWarInfo.STATUS_NOT_START:
                case GuildWarInfo.STATUS_CREATED:
                    lBtnText.text = DataStr.getString("gvg.guildMainPageBattleground.btn.enterLast");
                    break;
                case GuildWarInfo.STATUS_START:
                case GuildWarInfo.STATUS_WAR:
                    lBtnText.text = DataStr.getString("gvg.guildMainPageBattleground.btn.enter");
                    break;
            }
		}
        
        UpdateWarBG();
        //Cost
        goCost.SetActive((warInfo != null) && (warInfo.status == GuildWarInfo.STATUS_START) && !warInfo.entered);

        goJoinWar.gameObject.SetActive(true);
        goJoinWar.isEnabled = !(warInfo == null);
        if (goReward != null) {
            goReward.isEnabled = !(warInfo == null);
        }
    }

    /// <summary>
    /// Countdowns are clamped at 0: with warStartTime 100 and gameTime 150, ts is -50 and shows as
    /// 0. In STATUS_CREATED, reaching the start time reruns UpdateWar. In STATUS_START or
    /// STATUS_WAR, reaching the end time triggers RequestGuildInfo.
    /// </summary>
    protected void UpdateWarTime() {
        long ts = 0;
        if (warInfo == null || appProxy == null) {
            lTime1.text = DataStr.getString("gvg.guildMainPageBattleground.text.bgNotCreate", "-", "-");
            lTime2.text = DataStr.getString("gvg.guildMainPageBattleground.text.battleNotStart", "-", "-");
            return;
        }
        switch (warInfo.status) {
            case GuildWarInfo.STATUS_NOT_START:

                ts = warInfo.battleFieldStartTime - appProxy.gameTime;
                if (ts <= 0) {
                    ts = 0;
                }
                lTime1.text = DataStr.getString("gvg.guildMainPageBattleground.text.bgNotCreate", Utils.getH(ts), Utils.getM(ts));

                ts = warInfo.warStartTime - appProxy.gameTime;
                if (ts <= 0) {
                    ts = 0;
                }

                lTime2.text = DataStr.getString("gvg.guildMainPageBattleground.text.battleNotStart", Utils.getH(ts), Utils.getM(ts));


                break;
            case GuildWarInfo.STATUS_CREATED:

                lTime1.text = DataStr.getString("gvg.guildMainPageBattleground.text.bgCreated");


                ts = warInfo.warStartTime - appProxy.gameTime;
                if (ts <= 0) {
                    UpdateWar();
                    ts = 0;
                }

                lTime2.text = DataStr.getString("gvg.guildMainPageBattleground.text.battleNotStart", Utils.getH(ts), Utils.getM(ts));
                break;
            case GuildWarInfo.STATUS_START:
            case GuildWarInfo.STATUS_WAR:
                lCost.text = DataStr.getString("gvg.guildMainPageBattleground.text.battleCost", guildVO.warInfo.mpCost);
                lTime1.text = DataStr.getString("gvg.guildMainPageBattleground.text.bgCreated");


                ts = warInfo.warEndTime - appProxy.gameTime;
                if (ts <= 0) {
                    RequestGuildInfo();
                    ts = 0;
                }

                lTime2.text = DataStr.getString("gvg.guildMainPageBattleground.text.battleStarted", Utils.getH(ts), Utils.getM(ts));
                break;
        }
    }
    /// <summary>
    /// The battleground is entered only when player info is available and the FTE server is off.
    /// </summary>
    protected void OnWarJoinClick() {
        
        //FTE
        StartGVGWarFTE();

        if (DServerConnection.enableFTEServer) return;
        

        PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
		if(playerInfo == null){ return; }
        EnterBatterGround();
    }
    protected void OnRewardClick() {
        guildProxy.GetGuildWarReward();
    }
    protected void EnterBatterGround() {
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
		proxy.GetBattleGroundData(1);
    }

    public void BuyAndUseBP() {
        PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
        //BP不够
        if (playerInfo.maxBP < guildVO.warInfo.mpCost) {
            string message = DataStr.getString("deck.saveTip.exceed");
            ConfirmationVO vo = new ConfirmationVO(message, "Tip", 1, (bool yes) => { }, false);
            guildProxy.SendNotification("showConfirmation", vo);
        } else {
            UseItemConfirmationVO cvo = new UseItemConfirmationVO(string.Empty, 1, 1, true, (bool yes) => {
                if (yes) {
                                    
                }
            }, UseItemConfirmationVO.UseItemType.NormalType);
            guildProxy.SendNotification("module_use_item_prompt", cvo);
        }
    }

    /// <summary>
    /// Nulling warInfo first sends later ticks into the placeholder branch of UpdateWarTime, so the
    /// refresh is not requested again every second.
    /// </summary>
    protected  void RequestGuildInfo() {
        warInfo = null;
        guildProxy.RefreshGuildExplicitly();
    }

#endregion------------------------------------------------

    //BASE
#region BASE

    public OTA_UITexture ota_baseBG;

    protected void InitBase() {
        ota_baseBG.SetMiscRes("guild_base", false, AssetPoolId.GVG_OTHERS);
    }

#endregion----------------------------------------------------


//CLASS-------------------------------------------------------
#region CLASS

    public OTA_UITexture ota_clsBG;
    public MainClassItem[] classList;

    /// <summary>
    /// Each class item receives its position in classList as its class id, so the array order
    /// decides which class each item shows.
    /// </summary>
    protected void InitClass() {

        ota_clsBG.SetMiscRes("guild_class", false, AssetPoolId.GVG_OTHERS);

        int idx = 0;
        foreach (MainClassItem item in classList) {
            item.clickAction = OnClassClick;
            item.SetClass(idx++);
        }
    }

	private void StartGVGWarFTE()
	{
		FTEProxy.playerName = PlayerInfoProxy.Instance().data.name;
		ApplicationFacade.Instance.SendNotification("fte_command_msg","fte_command_gvgbattleground_tab");
	}
    /// <summary>
    /// The class view opens only when the FTE server is off; the FTE command is sent either way.
    /// </summary>
    protected void OnClassClick(int classId) {

        StartGVGWarFTE();

        if (!DServerConnection.enableFTEServer) {
            Debug.Log("on Class Click:" + classId);
            guildProxy.SendNotification("module_class_view", classId);
        }
    }
#endregion------------------------------------------

    //BOSS
#region BOSS

    protected void InitBoss() {
    
    }


#endregion---------------------------------------------------


//SCHEDULE---------------------------------------------------
#region SCHEDULE

    protected  void InitSchedule() {
        
    }

#endregion---------------------------------
    //====================================================




    //Schedule

    public TimeItem timePrefab;
    public Transform timeListContainer;
    public UIImageButton btnChange;
    public UILabel ltitle;
    public UILabel timeTip;

    int titleTime = 0;

    protected GvGTimeVO timeVO;
    //timeId
    int selectedId = 0;

    /// <summary>
    /// Holds the id sent to the server so OnTimeChange can store it once the change is confirmed.
    /// </summary>
    int comitTid; 

    List<TimeItem> timeItemList = new List<TimeItem>();

    /// <summary>
    /// A request is sent only when the selection differs from the time already stored for the
    /// guild.
    /// </summary>
    protected void OnConfirmClick() {
        if (guildVO != null && guildVO.timeInfo != null && guildVO.timeInfo.selectedTimeId != selectedId) {
            GvGProxy GvG_proxy = ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
            comitTid = selectedId;
            GvG_proxy.SelectTime(selectedId.ToString());
        }
    }


    protected void OnTimeItemSelected(int timeId) {
        selectedId = timeId;
        UpdateTitle();
    }

    /// <summary>
    /// When timeInfo is missing, the previous timeVO is kept. The title needs both a time and war
    /// info. The hour is turned into seconds plus the local offset's minutes, with the hour offset
    /// passed separately: hour 20 at +5:30 gives 72000 + 1800 and zone 5.
    /// </summary>
    protected void UpdateTitle() {
        if (guildVO != null && guildVO.timeInfo != null)
        {
            timeVO = guildVO.timeInfo.GetTimeVO(selectedId);
        }
        if (timeVO == null || warInfo == null) {
            return;
        }
        ltitle.text = DataStr.getString("gvg.guildMainPageSchedule.text.info", Utils.ts2HMTime(timeVO.time * 3600 + curTimeZoneMinutes * 60, curTimeZone));
    }

    int curTimeZone = 0;
    int curTimeZoneMinutes = 0;
    /// <summary>
    /// The device's UTC offset is split into hours and minutes for display. The preselected id is
    /// the current time's id, or 0 if there is none. The item list is grown or shrunk to match the
    /// number of optional times.
    /// </summary>
    protected void UpdateSchedule() {
		timeTip.gameObject.SetActive (false);
        System.TimeZone zone = System.TimeZone.CurrentTimeZone;
        System.TimeSpan span = zone.GetUtcOffset(System.DateTime.Now);
        curTimeZone = span.Hours;
        curTimeZoneMinutes = span.Minutes;
        GvGGetTimeVO vo = guildVO.timeInfo;
		if(vo == null)
		{
			return;
		}
        selectedId = 0;
        timeVO = vo.GetCurrentTimeVO();
        if (timeVO != null) {
            selectedId = timeVO.timeId;
        }
        UpdateTitle();
        int total = 0;
        if (vo.optionalTimes != null) {
            total = vo.optionalTimes.Count;
        }
        TimeItem item;
        while (timeItemList.Count > total) {
            item = timeItemList[timeItemList.Count - 1];
            timeItemList.Remove(item);
            GameObject.Destroy(item.gameObject);
        }
        while (timeItemList.Count < total) {
            item = GameObject.Instantiate(timePrefab) as TimeItem;
            item.transform.parent = timeListContainer;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.selectedAction = OnTimeItemSelected;
            timeItemList.Add(item);
        }
        GvGTimeVO vo2;
        bool isLeader = guildVO.guildInfo.memberType == (int)GuildMemberType.LEADER;
        if (isLeader) {
            timeTip.text = DataStr.getString("gvg.guildMainPageSchedule.text.changetip");
        }
		timeTip.gameObject.SetActive(false);
        if (vo.optionalTimes != null) {
            // Sorts by local hour of day. Adding 24 keeps negative offsets non-negative: with zone
            // -5, hour 3 maps to 22 and hour 20 to 15, so 20 comes first. The minutes of the
            // offset are ignored here.
            vo.optionalTimes.Sort((GvGTimeVO a, GvGTimeVO b) => {
                return (a.time + 24 + curTimeZone) % 24 - (b.time + 24 + curTimeZone) % 24;
            });
        }
        // The change button and item selection are disabled only for the OFFICER member type.
        bool isOther = guildVO.guildInfo.memberType == (int)GuildMemberType.OFFICER;
        btnChange.isEnabled = !isOther;
        for (int i = 0; i < total; i++) {
           
            item = timeItemList[i];
            // Sharing timeListContainer as the radio root makes the items one exclusive group.
            item.GetComponent<UICheckbox>().radioButtonRoot = timeListContainer;
			vo2 = vo.optionalTimes[i];
            item.SetContent(vo2.timeId,  DataStr.getString("gvg.guildMainPageSchedule.text.localtime", Utils.ts2HMTime(vo2.time * 3600 + curTimeZoneMinutes * 60, curTimeZone)), vo2.timeId == vo.selectedTimeId,  !isOther);
        }
        timeListContainer.GetComponent<UITable>().Reposition();

    }

    /// <summary>
    /// The committed id saved in OnConfirmClick is stored, not data from vo, and the success tip is
    /// shown.
    /// </summary>
    public void OnTimeChange(GvGGetTimeVO vo) {
        guildVO.timeInfo.selectedTimeId = comitTid;
        UpdateTitle();
        timeTip.text = DataStr.getString("gvg.guildMainPageSchedule.text.success");
		timeTip.gameObject.SetActive(true);
    }



    public GSlideView slideView;
    public UILabel annuLabel;
    public UIInput input;
    public PDragInput dragInput;


    /// <summary>
    /// UpdateResult ends with UpdateDot, so the carousel's dots and title are rebuilt after the
    /// pages are filled. slideView.Init only acts on its first call.
    /// </summary>
    protected void UpdatePages() {
        if (guildVO != null) {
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
        // Pausing also resets the slide timer, so a full changeTime runs after the event panel is
        // released or editing ends.
        slideView.tweenPaused = pEvent.eventDragPanel.isPressDown || isEditing;
    }

    protected bool _isEditing = false;

    protected  bool isEditing {
        get {
            return _isEditing;
        }
        set {
            _isEditing = value;
            // Dragging the carousel is disabled while the announcement is being edited.
            slideView.enableDrag = !_isEditing;
        }
    }

    string cacheAnnu = "";

    /// <summary>
    /// Empty announcements show the localized placeholder. Only the leader gets an enabled input
    /// wired to the drag input. cacheAnnu keeps the displayed text for comparison on submit.
    /// </summary>
    protected  void UpdateAnnounce() {
        GuildVO vo = guildVO;
		if (vo.guildInfo.announcement != null && vo.guildInfo.announcement.Length > 0) {
            annuLabel.text = vo.guildInfo.announcement;
        } else {
            annuLabel.text = DataStr.getString("guild.main.announcement");
        }
		if (vo.guildInfo.memberType == (int)GuildMemberType.LEADER) {
            input.enabled = true;
            dragInput.input = input;
        } else {
            input.enabled = false;
            dragInput.input = null;
        }
        annuLabel.gameObject.SetActive(true);
        cacheAnnu = annuLabel.text;
    }

    void OnDescSubmit(string input) {
        isEditing = false;
        Debug.Log("OnDescSubmit:" + input);
        // The edit is sent only if the text changed and is not the placeholder; the cache then
        // follows the sent text.
        if (input != cacheAnnu && input != DataStr.getString("guild.main.announcement")) {
            if(guildProxy != null)
            {
				guildProxy.editGuildAnnoumcement(guildVO.guildInfo.id.ToString(), input);
                cacheAnnu = input;
            }
        }
    }

    void OnStartInput(UIInput input) {
        isEditing = true;
    }

    public PEvent pEvent;
    
    protected void UpdateEvents() {
        pEvent.UpdateEvents(guildVO);
    }

    public PResult pResutl;

    protected void UpdateResult() {
        pResutl.UpdateResult(guildVO.warResult);
        slideView.UpdateDot();
    }
}
