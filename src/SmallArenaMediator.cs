/*
 * Connects the small arena view to PureMVC. It registers itself as the view's action handler,
 * turns notifications into view updates and turns view actions into proxy calls. The expected
 * order is "pvp_small_arena_preload" (stores the arena ids and pushes the module), then
 * OnModuleSwitchedIn (asks PVPProxy to enter that arena), then "pvp_small_arena_loaded" (stores
 * the room data). The ranking, refresh, battle and might-pool actions read mData, so they depend
 * on a completed load.
 */
using System.Collections.Generic;

using PureMVC.Interfaces;

using PrivetorLab;
using PrivetorLab.Core;


/// <summary>
/// 小乱斗中介类
/// </summary>
public class SmallArenaMediator : ModuleMediator , IActionHandler
{
    public const string NAME = "SmallArenaMediator";

    FightingRoomVO mData;
    /// <summary>
    /// Big and small arena ids from the last preload, used to enter the arena and to start battles.
    /// </summary>
    int mBigArenaId;
    int mSmallArenaId;

    public SmallArenaMediator(SmallArenaView view) : base(NAME, view)
    {
		// Routes the view's button actions to handleAction below.
		view.actionHandler = this;
    }

	public override void OnRegister()
	{
		base.OnRegister ();
	}

    public override string GetModuleName()
    {
        return "module_small_arena";
    }

	public override IList<string> ListNotificationInterests()
	{
		// Adds the arena notifications to those of the base module mediator.
		IList<string> retVal = base.ListNotificationInterests ();
        retVal.Add("pvp_small_arena_loaded");
        retVal.Add("module_option_arena_rank");
        retVal.Add("pvp_arena_ranklist_loaded");
        retVal.Add("module_option_arena_refresh");
        retVal.Add("pvp_small_arena_reload");
        retVal.Add("pvp_small_arena_preload");
        retVal.Add("module_option_arena_rewards");
        retVal.Add("pvp_small_arena_item_used");
        retVal.Add("pvp_close_reward_dialog");
        retVal.Add("module_option_arena_might_pool_small");
        return retVal;
	}

	public override void HandleNotification(PureMVC.Interfaces.INotification notification)
	{
		base.HandleNotification (notification);

		switch(notification.Name)
        {
            case "pvp_small_arena_preload":
                SmallArenaVO arenaVO = notification.Body as SmallArenaVO;
                // Stores the ids that OnModuleSwitchedIn and the battle action use, then pushes
                // the module and asks the view to close any ranking dialog.
                this.mBigArenaId = arenaVO.bigArena;
                this.mSmallArenaId = arenaVO.childId;
                this.Push(false);
                this.innerView.tryCloseRankingDialog();
                break;
            case "pvp_small_arena_loaded":
                this.mData = notification.Body as FightingRoomVO;
                
                // On failure, the error text comes from the key "error." plus the code, for
                // example "error.12" for code 12. Closing the confirmation pops the module, and
                // the return skips the view update.
                if (!this.mData.success)
                {
                    var err = DataStr.getString("error." + mData.code);
                    ConfirmationVO vo = new ConfirmationVO(err, "Tip", 1, (ok) => { this.Pop(true); });
		            SendNotification("showConfirmation", vo);
                    return;
                }

                // On success, the arena status is broadcast, the view is filled and the side bar
                // shows the current might pool.
                SendNotification("pvp_refresh_one_small_arena_status", this.mData.smallArena);

                this.innerView.SetContent(mData);
                SendNotification("update_side_tool_bar_sprite", new SideButtonDataVO("might_pool", "", "", mData.mightPool.mightPoolCurrent.ToString()));
                break;
            case "pvp_small_arena_reload":
                // Reload replaces the room data and view content without the success check or any
                // broadcasts.
                this.mData = notification.Body as FightingRoomVO;
                this.innerView.SetContent(mData);
                break;
            case "pvp_small_arena_item_used":
                StreakItemUsedVO used = notification.Body as StreakItemUsedVO;
                this.innerView.OnUsingItem(used.chainEnd);
                break;
            case "module_option_arena_refresh":
                this.innerView.ShowRefreshPrompt();
                break;	
            case "module_option_arena_rank":
                // Uses the ids in the loaded room data, not the preload ids.
                this.pvpProxy.getRankingList(this.mData.smallArena.bigArena, this.mData.smallArena.childId);
                break;
            case "pvp_arena_ranklist_loaded":
                ArenaRankingListVO list = notification.Body as ArenaRankingListVO;
                this.innerView.ShowRankingDlg(list);
                break;
            case "module_option_arena_rewards":
                this.innerView.OnRewardsClick();
                break;
            case "pvp_close_reward_dialog":
                this.innerView.closeRewardDialog();
                break;
            case "module_option_arena_might_pool_small":
                this.innerView.mightPool.setContent(mData.mightPool);
                this.innerView.mightPool.show();
                break;
        }
	}
	
    public override void OnModuleSwitchedIn()
    {
		// Enters the arena with the stored ids after calling ShowContainer(false). The view itself
		// is filled in the "pvp_small_arena_loaded" handler.
		MainContainer.SetOTABackground("bg_pvp", true);
        innerView.ShowContainer(false);

        PVPProxy proxy = Facade.RetrieveProxy("PVPProxy") as PVPProxy;
        proxy.EnterSmallArena(mBigArenaId, mSmallArenaId);
		
        SoundHelper.PlayBG("MUS/Loading", true, 1);
    }
	
    public override void OnModuleSwitchedOut()
    {
    }

    public void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "ac_battle":
                // The rival is stored on VersusProxy before entering. All ids are passed as
                // strings, together with the room's isGlobal flag.
                ArenaRivalItemVO vo = data as ArenaRivalItemVO;
                VersusProxy proxy = Facade.RetrieveProxy("VersusProxy") as VersusProxy;
                proxy.rival = vo;
                proxy.EnterVersusPlayer(vo.uid.ToString(), this.mBigArenaId.ToString(), this.mSmallArenaId.ToString(), vo.serverId.ToString(), this.mData.smallArena.isGlobal);
                break;
            case "ac_view_player":
                ArenaRankingVO rank = data as ArenaRankingVO;
                PlayerInfoProxy player = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
                player.GetOtherPlayerInfo(rank.uid.ToString(), -1);
                break;
            case "ac_refresh_player":
                // A free refresh, or enough gems, goes to RefreshSmallArena; otherwise the payment
                // screen opens. Example: 40 gems against a cost of 50 opens payment.
                bool free = (bool)data;
                if(free || PlayerInfoProxy.Instance().GetResourceByName("gems") >= this.mData.smallArena.refreshGems)
                    this.pvpProxy.RefreshSmallArena(mData.smallArena.bigArena, mData.smallArena.childId);
                else
                {
					PaymentProxy payment = Facade.RetrieveProxy("PaymentProxy") as PaymentProxy;
		            payment.Payouts(null);
                }
                break;
            case "ac_use_item_1day":
                // The confirmation callback re-enters the arena with the preload ids only when the
                // player confirms.
                UseItemConfirmationVO info = new UseItemConfirmationVO(string.Empty, 9, 1, true
                    , new ConfirmationVO.ConfirmCallback((ok)=>
                                            {
                                                if(ok)
                                                {
                                                    PVPProxy pvp = Facade.RetrieveProxy("PVPProxy") as PVPProxy;
                                                    pvp.EnterSmallArena(mBigArenaId, mSmallArenaId);
                                                }
                                            }),
                                 UseItemConfirmationVO.UseItemType.NormalType);
                info.bForceConfirm = true;  //不判断数据，强制弹出界面
                SendNotification("module_use_item_prompt", info);
                break;
        }
    }
	
	public SmallArenaView innerView
    {
		// Cast of the view component, which is null if it is not a SmallArenaView.
		get { return ViewComponent as SmallArenaView; }
	}

    private PVPProxy pvpProxy
    {
        // Looks the proxy up from the facade on each access.
        get { return Facade.RetrieveProxy("PVPProxy") as PVPProxy; }
    }
}
