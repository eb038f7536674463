/*
 * Connects the guild main module to the PureMVC notification flow. Notifications that carry guild
 * data are cast to their VO types and handed to GuildMainView, whose methods show the matching
 * page. Actions from the view come back through handleAction, which turns them into GuildProxy
 * requests; the replies return here as notifications. ModuleStackProxy is checked so refreshes and
 * the tick check apply only while this module is on top of the stack.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class GuildMainMediator : GameModuleMediator
{
	public new const string NAME = "GuildMainMediator";

	public static bool bGuildOpen = false;

	private GuildMainView guildMainView;
    static Dictionary<string, int> lpTierPermission;
    static Dictionary<string, int> seasonTypeDict;

	public GuildMainMediator(GuildMainView view)
		: base(NAME, view)
	{
		// Registering as the view's action handler is what lets the view's buttons reach
		// handleAction.
		view.actionHandler = this;
		guildMainView = view;
	}

	public override string GetModuleName()
	{
		return "module_guild_main";
	}

	public override IList<string> ListNotificationInterests()
	{
		// Base interests are kept and these names added; PureMVC delivers only listed names to
		// HandleNotification, and each case below must match its string exactly.
		IList<string> list = base.ListNotificationInterests();
		list.Add("notification_open_guild_main");
		list.Add("notification_open_guild_main_page");
		list.Add("notifcation_open_guild_members_page");
		list.Add("notification_open_guild_leaderboard_page");
		list.Add("notification_open_guild_options_page");
		list.Add("notification_open_guild_gift_page");
		list.Add("notification_undisband_guild_success");
		list.Add("notification_disband_guild_success");
		list.Add("notification_leave_guild_success");
		list.Add("notification_collect_guild_gift");
		list.Add("module_general_leaderboard_sort_response");
		list.Add("notification_open_guild_war_page");
		list.Add("module_gvgSelectTime");
		list.Add("notification_gvgSelectTime");
		list.Add("notification_guild_war_refresh_response");
		list.Add("notification_guild_war_reward_response");
		list.Add("notification_refresh_guild_reply");
        list.Add("FTE_GVGBATTLE_CHANGETAB");
        list.Add("FTE_GVGBATTLE_ENTERBATTLEGROUND");
        list.Add("result_error_pop");
        list.Add("gvg_battle_use_potion");
		list.Add("notification_guild_gift_check");
		list.Add("game_tick");
        list.Add("back_to_guild_main");
        list.Add("module_guild");
        list.Add("result_error_pop_finished");
        list.Add("module_save_guild_flag_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		object body = notification.Body;
		switch (notification.Name)
		{
		case "notification_refresh_guild_reply":
		{
			ModuleStackProxy moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
			string text = moduleStackProxy.PeekModule();
			// The refresh applies only while this module is on top of the stack, and passes false
			// as the second argument where the opening case passes true.
			if (text == GetModuleName())
			{
				GuildVO getVo = body as GuildVO;
				guildMainView.SetContent(getVo, false);
			}
			break;
		}
		case "notification_open_guild_main":
		{
			// Opening records that the guild module was entered, fills the view, then calls
			// Push(false).
			PlayerPrefsProxy.IsGuildModuleEntered = true;
			GuildVO getVo2 = body as GuildVO;
			guildMainView.SetContent(getVo2, true);
			Push(false);
			break;
		}
		case "notification_open_guild_main_page":
		{
			GuildVO getVo3 = body as GuildVO;
			guildMainView.ActiveMainPage(getVo3);
			break;
		}
		case "notifcation_open_guild_members_page":
		{
			GuildMembersVO getVo7 = body as GuildMembersVO;
			guildMainView.AcitveMembersPage(getVo7);
			break;
		}
		case "notification_open_guild_leaderboard_page":
		{
			GuildLookupVO getVo6 = body as GuildLookupVO;
			guildMainView.ActiveLeaderboardPage(getVo6);
			break;
		}
		case "notification_open_guild_options_page":
		{
			GuildOptionVO getVo8 = body as GuildOptionVO;
			guildMainView.ActiveOptionsPage(getVo8);
			break;
		}
		// Listed as an interest but given no action here, like the leaderboard sort response
		// below.
		case "notification_open_guild_war_page":
		{
			break;
		}
		case "notification_undisband_guild_success":
		{
			GuildUndisbandVO undisbandVO = body as GuildUndisbandVO;
			guildMainView.UndisbandSuccess(undisbandVO);
			break;
		}
		case "notification_disband_guild_success":
		{
			GuildDisbandVO disbandVO = body as GuildDisbandVO;
			guildMainView.DisbandSuccess(disbandVO);
			break;
		}
		case "notification_leave_guild_success":
		{
			SendNotification("sideBarClick", "module_home");
			break;
		}
		case "notification_open_guild_gift_page":
		{
			GuildGiftsVO getVo4 = body as GuildGiftsVO;
			guildMainView.ActiveGiftPage(getVo4);
			break;
		}
		case "notification_collect_guild_gift":
		{
			GuildChestItemsVO getVo5 = body as GuildChestItemsVO;
			guildMainView.ActiveGiftChestView(getVo5);
			break;
		}
		case "module_general_leaderboard_sort_response":
		{
			break;
		}
		case "module_gvgSelectTime":
		{
			GvGGetTimeVO getVo9 = body as GvGGetTimeVO;
			guildMainView.ActivateGvGTimePage(getVo9);
			break;
		}
		case "notification_gvgSelectTime":
		{
			GvGGetTimeVO getVo10 = body as GvGGetTimeVO;
			guildMainView.ActivateGvGTimePage(getVo10);
			break;
		}
		case "notification_guild_war_refresh_response":
		{
			GuildLookupVO getVo11 = body as GuildLookupVO;
			guildMainView.ActiveLeaderboardWarPage(getVo11);
			break;
		}
		case "notification_guild_war_reward_response":
		{
			GuildWarRewardVO getVo12 = body as GuildWarRewardVO;
			guildMainView.ActiveLeaderboardWarRewardPage(getVo12);
			break;
		}
        case "FTE_GVGBATTLE_CHANGETAB":
        {
            GuildNewMain guildMainPageView = guildMainView.mainPageView as GuildNewMain;
            // Checks only the first tab box and clears the rest; the null test in the loop
            // condition skips the loop when the main page is not a GuildNewMain.
            for (int i = 0; (guildMainPageView != null && i < guildMainPageView.checkBoxList.Length); i++)
            {
                guildMainPageView.checkBoxList[i].isChecked = (i == 0);
            }
            break;
        }
        case "FTE_GVGBATTLE_ENTERBATTLEGROUND":
        {
            GvGProxy ngp= ApplicationFacade.Instance.RetrieveProxy("GvGProxy") as GvGProxy;
            ngp.GetBattleGroundData(1);
            break;
        }
        case "result_error_pop":
            guildMainView.WarPageResetSelection();
            break;
        case "gvg_battle_use_potion":
        {
            GuildNewMain guildMainPageView = guildMainView.mainPageView as GuildNewMain;
            if (guildMainPageView != null)
            {
                guildMainPageView.BuyAndUseBP();
            }
            break;
        }
		case "notification_guild_gift_check":
		{
			GuildGiftItemVO getVo13 = body as GuildGiftItemVO;
			guildMainView.giftPageView.giftCheckContent.CheckGiftInformation(getVo13);
			break;
		}
        case "back_to_guild_main":
        // Both names reload the guild through getGuild(true); back_to_guild_main is also sent by
        // this mediator after certain error popups.
        case "module_guild":
        {
            GuildProxy gp = (GuildProxy)Facade.RetrieveProxy("GuildProxy") as GuildProxy;
            gp.getGuild(true);
            break;
        }
		case "game_tick":
		{
			ModuleStackProxy moduleStackProxy2 = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
			if (moduleStackProxy2.PeekModule() == GetModuleName())
			{
				GvGInfo gvgInfo = guildMainView.mGetVO.gvgInfo;
				// On each tick while this module is on top: when period is not 0, remainTime has
				// reached 0 and the main page is visible, the main page is requested again.
				// Example: period 3 with remainTime 0 requests it; period 0 never does.
				if (gvgInfo != null && gvgInfo.period != 0 && gvgInfo.remainTime == 0 && guildMainView.mainPageView.gameObject.activeSelf)
				{
					handleAction("action_main_page_clicked", null, this);
				}
			}
			break;
		}
        case "result_error_pop_finished":
        {
            BaseVO vo = notification.Body as BaseVO;
            // Only these three codes lead back to the guild main page; other codes leave the
            // screen as it is.
            if (vo.code == 10377 || 
                vo.code == 10632 ||
                vo.code == 10634)
            {
                SendNotification("back_to_guild_main");
            }
            break;
        }
        case "module_save_guild_flag_ok":
            // The body is unboxed to int, so it must hold an int; any other type throws
            // InvalidCastException.
            guildMainView.guildMainInfo.UpdateFlag((int)notification.Body);
            break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		// Each time the module comes to the front, sound, background and side bar are set and the
		// view is refreshed.
		SoundHelper.PlayDefaultBG();
		MainContainer.SetBackground("Bg/bg_deck");
		MainContainer.HideSideBar(true, null);
		guildMainView.UpdateContent();
	}

	public override void OnModuleSwitchedOut()
	{
		// Crest style and emblem assets are released whenever the module leaves the front.
		AssetPool.Instance.Release(AssetPoolId.CREST_STYLE);
		AssetPool.Instance.Release(AssetPoolId.CREST_EMBLEM);
	}

	public override void OnModuleReturned(string lastModule)
	{
		// Returning from the war entry, either building screen or the shop re-requests the main
		// page; returns from other modules leave the view unchanged.
		if (lastModule == "module_new_guild_battle_entry" ||
			lastModule == "gvg_building_own" ||
			lastModule == "gvg_building_opp" ||
			lastModule == "module_shop")
		{
			handleAction("action_main_page_clicked", null, this);
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		// The proxy is fetched once per action and shared by the cases below.
		GuildProxy gp = (GuildProxy)Facade.RetrieveProxy("GuildProxy") as GuildProxy;
		switch (action)
		{
		case "action_guild_war_clicked":
			gp.OpenGuildWarEntrancePage();
			break;
		case "action_main_page_clicked":
			gp.openGuildMainPage();
			break;
		case "action_members_page_clicked":
			gp.getGuildMembers(guildMainView.mGetVO.guildInfo.id.ToString(), "0", 0);
			break;
		case "action_leaderboard_page_clicked":
			// Uses the GvG page's LOOKUP_COUNT with rank type 5, while the war page's season popup
			// sends types 1 and 2.
			gp.lookupGuildWarLeaderboard(string.Empty, "0", GuildLeaderboardGvGPageView.LOOKUP_COUNT, 5);
			break;
		case "action_options_page_clicked":
			gp.getGuildOption();
			break;
		case "action_close_btn_clicked":
			SendNotification("sideBarClick", "module_home");
			break;
		case "action_main_page_edit_crest_clicked":
			// The static flag is set before this module pops, then crest resources are checked for
			// the passed GuildVO.
			bGuildOpen = true;
			Pop(true);
			gp.CheckCrestRes(data as GuildVO);
			break;
		case "action_gift_page_clicked":
			gp.getGuildGifts("0", 20.ToString());
			break;
        default:
            this.NewMain_handleAction(action, data, sender);
            break;
		}
	}

    protected void NewMain_handleAction(string action, object data, object sender)
    {
    }
}
