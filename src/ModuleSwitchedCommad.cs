/*
 * Reacts to a module switch whose notification body is the module's name string. It first looks
 * the module up in the public static menuMap, and when a menu name is found it sends
 * "showSideToolBar". It then sets the AP/BP display through MainContainer.ActiveApBp according to
 * abpMap. Four switches follow in a fixed order, sending notifications for the guild panel, chat,
 * offer tool, interstitial-ad state and VIP level-up state. Finally it forces chat off while
 * player data or the first tutorial stage is missing, and clears the UI cursor. Because the last
 * chat check runs after the switches, it overrides any earlier "show_chat" true.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
/// <summary>
///  to swtich the module
/// </summary>
public class ModuleSwitchedCommad : SimpleCommand
{
    /// <summary>
    /// Empty parameterless constructor so the facade can create the command for each switch
    /// notification.
    /// </summary>
    public ModuleSwitchedCommad()
    {
    }

    #region Private Menu map

    /// <summary>
    ///  Menu对应viewMod的映射关系
    /// </summary>
    public static Dictionary<string,string> menuMap = new Dictionary<string, string>(){
        {NameHelper.module_home, MenuHelper.module_menu_home},
        {NameHelper.module_quest, MenuHelper.module_menu_quest_map},
        {NameHelper.module_questing,MenuHelper.module_menu_questing},
        {NameHelper.module_gacha,MenuHelper.module_menu_gacha},
        {NameHelper.moduleBoxGacha,MenuHelper.module_menu_box_gacha},
        {NameHelper.module_moudle_target_gacha,MenuHelper.module_menu_target_gacha},
        {NameHelper.module_gacha_summary, MenuHelper.module_menu_back_pop_stack},
        {NameHelper.module_gacha_event, MenuHelper.module_gacha_event},
        {NameHelper.module_deck_manager,MenuHelper.module_menu_deck_manager },
        {NameHelper.module_deck_editor, MenuHelper.module_menu_deck_edit},
        {NameHelper.module_new_deck_editor, MenuHelper.module_menu_new_deck_edit},
        { NameHelper.module_card_merge_result, MenuHelper.module_menu_merge_card_result },
        {NameHelper.module_shop, MenuHelper.module_menu_shop},
        {NameHelper.module_boss_list, MenuHelper.module_menu_boss_list},
        {NameHelper.module_world_boss, MenuHelper.module_menu_world_boss},
        {NameHelper.module_card_browser,MenuHelper.module_menu_card_browser},
        {NameHelper.module_boss_show,MenuHelper.module_boss_show },
        {NameHelper.module_player_info,MenuHelper.module_menu_player_info },
        {NameHelper.module_pvp, MenuHelper.module_menu_pvp},
        {NameHelper.module_pvp_player, MenuHelper.module_menu_pvp_player},
        {NameHelper.module_pvp_result,MenuHelper.module_menu_pvp_result },
        {NameHelper.module_big_arena,MenuHelper.module_menu_arena},
        {NameHelper.module_small_arena,MenuHelper.module_menu_arena_small},
        {NameHelper.module_arena_lobby, MenuHelper.module_menu_arena_lobby },
        {NameHelper.module_points_dispatch, MenuHelper.module_menu_level_up},
        {NameHelper.MODULE_PVE_RESULT, MenuHelper.module_menu_pve_result},
        {NameHelper.module_gift_box, MenuHelper.module_gift_box},
        { NameHelper.module_faction_desc, MenuHelper.module_menu_faction_desc },
        {NameHelper.module_evolve_sell_card, MenuHelper.module_menu_evolve_sell_card},
        {NameHelper.module_evolve_evolve, MenuHelper.module_menu_evolve_evolve},
        {NameHelper.module_card_enhance, MenuHelper.module_menu_card_enhance},
        {NameHelper.module_evolve_foil, MenuHelper.module_menu_evolve_foil},
        {NameHelper.module_card_embed, MenuHelper.module_menu_card_embed},
        {NameHelper.module_card_decompose, MenuHelper.module_menu_card_decompose},
        {NameHelper.module_versus_anim,MenuHelper.module_versus_anim},
        {NameHelper.module_setting,MenuHelper.module_menu_setting},
        {NameHelper.module_setting_lang,MenuHelper.module_menu_setting_lang},
        {NameHelper.module_castle_marching, MenuHelper.module_castle_marching},
        {NameHelper.module_castle_enter_state, MenuHelper.module_castle_enter_state},
        {NameHelper.module_castle_enter_select_difficulty, MenuHelper.module_castle_enter_select_difficulty},        
        {NameHelper.moduleAchievement, MenuHelper.module_achievement},
        {NameHelper.module_foilFirstGut, MenuHelper.module_gut_foil_1 },
        {NameHelper.module_castle_story,  MenuHelper.module_menu_castle_story },
        {NameHelper.module_friend_rewards_input, MenuHelper.module_friend_rewards_input  },
        {NameHelper.module_friend_rewards_invite,  MenuHelper.module_friend_rewards_invite },
        {NameHelper.module_friend_rewards_introduce,  MenuHelper.module_friend_rewards_introduce },
        {NameHelper.module_help, MenuHelper.module_help },
        {NameHelper.module_inventory,MenuHelper.module_menu_inventory  },
        {NameHelper.module_global_inventory,MenuHelper.module_global_inventory  },
        {NameHelper.module_subscription_reward,  MenuHelper.module_empty_all },
        {NameHelper.module_evolve_result, MenuHelper.module_menu_evolve_circle_result},
        {NameHelper.module_foil_result, MenuHelper.module_menu_evolve_circle_result},
        {NameHelper.module_embed_result, MenuHelper.module_menu_evolve_circle_result},
        { NameHelper.module_tower_map, MenuHelper.module_menu_towerMap },
        { NameHelper.module_vip, MenuHelper.module_empty_all },
        { NameHelper.module_boss_tower_map, MenuHelper.module_menu_boss_tower_map},
        { NameHelper.module_gvg_battle_ground,MenuHelper.module_menu_gvg_battleground },
        { NameHelper.module_class_view, MenuHelper.module_menu_switch_class},
        { NameHelper.module_select_pvp_mode, MenuHelper.module_menu_select_pvp_mode},
        { NameHelper.module_get_tournament_list, MenuHelper.module_menu_tournment_list},
        { NameHelper.module_enter_tournament, MenuHelper.module_menu_tournment_arena },
        { NameHelper.module_tournament_3v3, MenuHelper.module_menu_tournment_3v3},
        //Fenverix Equip
        { NameHelper.module_equipment, MenuHelper.module_menu_equipment  },
        { NameHelper.module_equipment_upgrade, MenuHelper.module_menu_equipment_upgrade  },
        { NameHelper.module_equipment_resolve, MenuHelper.module_menu_equipment_resolve  },

        { NameHelper.module_new_gvg_result, MenuHelper.module_new_gvg_BattleResult },
        { NameHelper.module_gvg_quest, MenuHelper.module_menu_gvg_questing },
        { NameHelper.GVG_BUILDING_OWN, MenuHelper.module_menu_building_own },
        { NameHelper.GVG_BUILDING_OPP, MenuHelper.module_menu_building_opp },

        { NameHelper.module_halloween, MenuHelper.module_halloween},
        { NameHelper.module_christmas, MenuHelper.module_christmas},

        { NameHelper.module_ce_sweep, MenuHelper.module_menu_ce_sweep },
        { NameHelper.module_secret_area_entrance, MenuHelper.module_menu_secret_area_entrance },
        { NameHelper.module_secret_area_map, MenuHelper.module_menu_secret_area_map },

        { NameHelper.module_server_migration, MenuHelper.module_server_migration },
        { NameHelper.module_gambling_shop, MenuHelper.module_gambling_shop },
        { NameHelper.module_zodiac_seal, MenuHelper.module_zodiac_seal},

        { NameHelper.module_dragon_nest, MenuHelper.module_dragon_nest },
        { NameHelper.module_dragon_nest_result, MenuHelper.module_menu_default },

        { NameHelper.moudle_magicboat_preview, MenuHelper.moudle_magicboat_preview},

        { NameHelper.module_auction, MenuHelper.module_auction},
        { NameHelper.module_pray, MenuHelper.module_pray },

        { NameHelper.module_maze, MenuHelper.module_maze},
        { NameHelper.module_inbox, MenuHelper.module_menu_default},
    };


    //Fenverix add abp for notificaiton.
    public static Dictionary<string, int> abpMap = new Dictionary<string, int>(){
        {NameHelper.module_home, 0},
        {NameHelper.module_player_info, 1},
        {NameHelper.module_quest, 1},
        {NameHelper.module_questing,1},
        {NameHelper.module_boss_show, 1},
        {NameHelper.module_confirm_dialog, 3},//close brotherdialog.
        {NameHelper.module_use_item_prompt, 3},//support for  show abp of subPopupDialog when display some modules such as  castle_enter 
        {NameHelper.module_castle_enter_state, 3},//实际需要关闭所有
        {NameHelper.module_castle_world_map, 1},
        {NameHelper.module_castle_marching, 1},
        {NameHelper.module_setting_signUp, 3},//点击了绑定账号 popupdialog.
    };
    #endregion

    #region public methods

    /// <summary>
    /// fires  when execute command.
    /// </summary>
    public override void Execute(INotification notification)
    {
        //根据主要的数据结构, 去比较上一个页面是什么,如果需要Pop, 那么就去执行对应module的HideModule方法.
        //没有必要根据VC那里那么的关系.
        string viewMod = notification.Body as string;
        // Stays empty when the module has no menuMap entry, and the empty value is what skips the
        // toolbar notification further down.
        string name = string.Empty;
        // The body must be a non-null string. A non-string body makes viewMod null, and
        // Dictionary.ContainsKey throws ArgumentNullException for a null key.
        if (menuMap.ContainsKey(viewMod))
        {
            // Several modules share one menu value. For example, the evolve, foil and embed
            // results all map to module_menu_evolve_circle_result, and subscription reward and VIP
            // both map to module_empty_all.
            name = menuMap[viewMod];
        }

        //做ABP管理
        if (abpMap.ContainsKey(viewMod))
        {
            //需要显示abp
            if (abpMap[viewMod] == 1)
            {
                // abpMap value 1 shows the display, for example for module_quest or
                // module_castle_world_map.
                MainContainer.ActiveApBp(true);
            }
            else
            //需要取消abp的
            if (abpMap[viewMod] == 0)
            {
                // Value 0, used only by module_home, hides it. Any other value, such as the 3
                // given to the confirm, use-item, castle-enter and sign-up dialogs, makes no call.
                // The display then keeps the state the previous module left, so castle_world_map
                // (1) followed by confirm_dialog (3) stays shown.
                MainContainer.ActiveApBp(false);
            }
        }
        else
        {
            // Modules absent from abpMap always hide the display.
            MainContainer.ActiveApBp(false);
        }

        if (!string.IsNullOrEmpty(name))
        {
            // Passes the mapped menu name so the side toolbar can show the menu matching this
            // module.
            SendNotification("showSideToolBar", name);

        }

        // Chat and guild-panel handling. The first four cases send nothing, so the dialog-style
        // modules listed there keep the chat and guild-panel state of the module underneath them.
        switch (viewMod)
        {
                // 弹出框保持当前聊天窗口状态
            case NameHelper.module_confirm_dialog:
            case NameHelper.module_use_item_prompt:
            case NameHelper.module_monthly_card:
            case NameHelper.module_building_edit:

                break;
                //主页和任务模块显示聊天, 隐藏公会面板
            case NameHelper.module_home:
            // Home and the quest modules, together with the offer tool, hide the guild panel and
            // show chat.
            case NameHelper.module_quest:
            case NameHelper.module_questing:
            case NameHelper.module_offertool:
                SendNotification("show_guild_panel", false);
                SendNotification("show_chat", true);
                break;
                //公会主界面隐藏聊天窗口
            case NameHelper.module_guild_main:
                // The guild main view is the one case that shows the guild panel while hiding
                // chat.
                SendNotification("show_guild_panel", true);
                SendNotification("show_chat", false);
                break;
                //gvg相关界面需要显示公会面板和聊天窗口
            case NameHelper.module_gvgBase:
            // The GVG modules and the world boss show both the guild panel and chat.
            case NameHelper.GVG_BUILDING_OWN:
            case NameHelper.GVG_BUILDING_OPP:
            case NameHelper.module_gvg_quest:
            case NameHelper.module_world_boss:
				SendNotification("show_guild_panel", true);
                SendNotification("show_chat", true);
                break;                
            case NameHelper.module_gvg_battle_ground:
                // The battle ground shows chat but sends nothing for the guild panel, leaving it
                // as it was.
                SendNotification("show_chat", true);
                break;
            default:
                // Every other module hides chat and leaves the guild panel unchanged.
                SendNotification("show_chat", false);
                break;
        }

        // The offer-tool flag is true only for home and the offer tool, and every other module
        // sends false.
        switch (viewMod)
        {
            case NameHelper.module_home:
            case NameHelper.module_offertool:
                SendNotification("notification_apply_offertool", true);  // 在home拿到info数据后需要再判断一次开关
                break;

            default:
                SendNotification("notification_apply_offertool", false);
                break;
        }

        switch (viewMod)
        {
            // For the beginner offer, offer tool, level-up animation and daily quest the ad state
            // is sent as false.
            case NameHelper.module_begginer_offer:        // 计费点
            case NameHelper.module_offertool:                  // Tab界面
            case NameHelper.module_level_up_anim:        // 等级提升动画
            case NameHelper.module_daily_quest:
                SendNotification("notification_get_interstitial_ads_stat", false);
                break;
            default:
                // All remaining modules send true for the ad state.
                SendNotification("notification_get_interstitial_ads_stat", true);
                break;
        }
        
        switch (viewMod)
        {
            // The VIP level-up flag is sent true only for home and moduleVIP.
            case NameHelper.module_home:     
            case NameHelper.moduleVIP:   
                SendNotification("notification_vip_level_up_stat", true);
                break;
            default:
                SendNotification("notification_vip_level_up_stat", false);
                break;
        }

        var proxy = PlayerInfoProxy.Instance();
        // Runs after the switches, so it overrides them. For example, module_home sends
        // "show_chat" true above, but if FTEProxy.IsStageComplete(0) is false or player data is
        // not loaded yet, a second "show_chat" false follows.
        if (proxy == null || proxy.data == null || !FTEProxy.IsStageComplete(0)) // Hide chat when start game(launcher scene).
            SendNotification("show_chat", false);
        // The cursor is cleared on every module switch, whatever the module.
        KbUICursor.ClearCursor();
    }
    #endregion

}
