/*
 * Mediator for the big arena screen. PVP_BIG_ARENA_LOADED stores the BigArenaVO and pushes the
 * module; OnModuleSwitchedIn then draws it into BigArenaView, toggles the dummy item side bar
 * button and starts the crowd sound. The constructor makes the mediator the view's action handler,
 * so enter and ranking requests from the view come back through handleAction, which uses the
 * stored big arena id. Ranking responses are handed to the view's ladder methods.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrideRo;
using PrivetorLab.Core;

public class BigArenaMediator : ModuleMediator, IActionHandler {

	public const string NAME = "BigArenaMediator";

    public BigArenaMediator(BigArenaView view)
        : base(NAME, view)
    {
        // Set in the constructor so the view can report actions as soon as the mediator exists.
        view.actionHandler = this;
    }


    public override void OnRegister()
    {
        base.OnRegister();
    }
    public override string GetModuleName()
    {
        return Trigger.MODULE_BIG_ARENA;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
		list.Add(Trigger.PVP_BIG_ARENA_LOADED);
        list.Add(Trigger.PVP_ARENA_RESULT_LOADED);
        list.Add(Trigger.PopMenuOptionDummyRanklist);
        list.Add(Trigger.ResponseGetBlacklist);
        list.Add(Trigger.ResponseGetDummyRanklist);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
		case Trigger.PVP_BIG_ARENA_LOADED:
            // Read later by OnModuleSwitchedIn and handleAction, which both rely on this
            // notification having arrived first.
            bigArenaData = notification.Body as BigArenaVO;
			Push (false);
		break;
        // 拉取排行榜 
        case Trigger.PVP_ARENA_RESULT_LOADED:
            innerView.ShowLadder(notification.Body as ArenaRankingListVO);
            break;
        // 拉取测试排行榜
        case Trigger.PopMenuOptionDummyRanklist:
            pvpProxy.getRankingList_dummy();
            break;
        case Trigger.ResponseGetDummyRanklist:
            innerView.ShowLadder_dummy(notification.Body as ArenaRankingListVO);
            break;
        }
    }
 
    public override void OnModuleSwitchedIn()
    {
		MainContainer.SetOTABackground("bg_pvp", true);
		if (bigArenaData != null)
        {
			innerView.SetContent (bigArenaData);
            // A countdown of 0 still shows the side bar button here, while BigArenaView shows its
            // tip only above 0.
            bool bShowSideToolBar = bigArenaData.specialItemCountdown >= 0;
            string tag = "dummyitem";
            string funcName = bShowSideToolBar ? "showSideToolBarByTag" : "hideSideToolBarByTag";
            SendNotification(funcName, tag);
            if (bShowSideToolBar)
            {
                // For example, specialItemId 7 gives the sprite "common_sprite_dummyitem_7".
                string sprite = "common_sprite_dummyitem_" + bigArenaData.specialItemId;
                SendNotification("update_side_tool_bar_sprite", new SideButtonDataVO(tag, sprite, string.Empty, string.Empty));
            }
        }

        // Looping ambience; OnModuleSwitchedOut replaces it with the default music.
        SoundHelper.PlayBG("AMB/ArenaCrowd", true, 1);
    }

    public override void OnModuleSwitchedOut()
    {
        SoundHelper.PlayDefaultBG();
    }

    #region IActionHandler implementation
    public void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
		case ArenaEvents.AC_ENTER:
			SmallArenaVO requestVO = data as SmallArenaVO;
			// The child arena VO is stamped with the parent big arena id before the preload
			// request is sent.
			requestVO.bigArena = bigArenaData.bigArenaId;
			SendNotification(Trigger.PVP_SMALL_ARENA_PRELOAD, requestVO);
			break;
        
        // 请求排行榜数据
        case ArenaEvents.AC_GET_RANK:
            // The ranking is requested by big arena id together with the child arena id.
            SmallArenaVO found = data as SmallArenaVO;
            (Facade.RetrieveProxy(PVPProxy.NAME) as PVPProxy).getRankingList2(bigArenaData.bigArenaId, found.childId);
            break;
        }
    }
    #endregion 

	public BigArenaView innerView
	{
		get{ return ViewComponent as BigArenaView; }
	}

    private PVPProxy pvpProxy
    {
        // The proxy is looked up again on each access.
        get { return (Facade.RetrieveProxy(PVPProxy.NAME) as PVPProxy); }
    }
    
    BigArenaVO bigArenaData;
}
