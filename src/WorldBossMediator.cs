/*
 * Acts as the mediator for the world boss screen: it turns world boss notifications into view
 * updates and `WorldBossProxy` requests. The opening notification carries a `WorldBossGetVO`,
 * which is kept in `mInnerData`. Its id, origin and reward count feed later refreshes, the back
 * button and the side bar badge. Most user actions arrive as a request notification that calls the
 * proxy. A matching "_ok" notification then fills a tab or a dialog. `mNeedRefresh` makes the next
 * switch back into the module reload the data, and `mCurChallenge` carries one abyss challenge
 * from ticket check through purchase to the battle request.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class WorldBossMediator : GameModuleMediator
{
    public new const string NAME = "WorldBossMediator";

    private WorldBossView mInnerView;
    private WorldBossGetVO mInnerData;
    /// <summary>
    /// Set by `world_boss_need_refresh` and before entering an abyss battle. `OnModuleSwitchedIn`
    /// consumes it, and fresh data from `module_world_boss` clears it.
    /// </summary>
    private bool mNeedRefresh;

    /// <summary>
    /// The abyss boss picked by the last `world_boss_abyss_enter`. It stays set after the
    /// challenge, so later challenge or purchase callbacks reuse it.
    /// </summary>
    private AbyssBossItemVO mCurChallenge;

    public WorldBossMediator(WorldBossView view) : base(NAME, view)
    {
        this.mInnerView = view;
    }

    public override string GetModuleName()
    {
        return "module_world_boss";
    }

    /// <summary>
    /// Every sub dialog is hidden on return, so a release, search, reward or log popup left open
    /// before leaving does not reappear.
    /// </summary>
    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetBackground("Bg/bg_boss");
        MainContainer.SetOTABackground("bg_battle", true);
        this.mInnerView.releaseView.gameObject.SetActive(false);
        this.mInnerView.searchView.gameObject.SetActive(false);
        this.mInnerView.rewardView.gameObject.SetActive(false);
        this.mInnerView.logView.gameObject.SetActive(false);

        // Only one reload happens per flag. Clearing it first stops a second switch-in from asking
        // again before the data arrives.
        if (mNeedRefresh)
        {
            this.mNeedRefresh = false;
            this.SendNotification("world_boss_refresh");
        }
    }

    public override IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();

        list.Add("module_world_boss");
        list.Add("world_boss_refresh");
        list.Add("world_boss_need_refresh");
        list.Add("world_boss_remove");
        list.Add("world_boss_release");
        list.Add("world_boss_release_ok");
        list.Add("world_boss_search");
        list.Add("world_boss_search_ok");
        list.Add("world_boss_rewards");
        list.Add("world_boss_rewards_ok");
        list.Add("world_boss_claim_reward");
        list.Add("world_boss_claim_all_rewards");
        list.Add("world_boss_logs");
        list.Add("world_boss_logs_ok");
        list.Add("world_boss_log");

        list.Add("world_boss_abyss");
        list.Add("world_boss_abyss_ok");
        list.Add("world_boss_abyss_enter");
        list.Add("world_boss_abyss_challenge");
        list.Add("world_boss_abyss_vs");

        list.Add("world_boss_help");
        list.Add("world_boss_back");

        list.Add("result_error_pop_finished");
        return list;
    }

    public override void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            // Fresh data replaces any pending refresh, because it is already the latest state.
            case "module_world_boss":
                {
                    this.mNeedRefresh = false;
                    this.mInnerData = notification.Body as WorldBossGetVO;

                    WorldBossTab tab = WorldBossTab.MyDiscovery;
                    // When the module is already showing, it is popped and pushed again. The
                    // player's tab is kept only when it is at or below `MyJoined` in enum order.
                    // Any other tab, such as Logs, falls back to `MyDiscovery`.
                    if (this.isActive)
                    {
                        this.Pop(false);
                        tab = (this.mInnerView.curTab <= WorldBossTab.MyJoined) ? this.mInnerView.curTab : tab;
                    }

                    this.Push(false);
                    this.mInnerView.SetContent(this.mInnerData, tab);

                    // The side bar badge shows how many rewards are waiting, taken from the server
                    // count.
                    this.SendNotification("set_side_bar_tip", new SideButtonTipVO("world_boss_rewards", this.mInnerData.rewardCount));
                }
                break;
            case "world_boss_refresh":
                {
                    // Reloads with the id and origin of the last loaded data, so
                    // `module_world_boss` must have arrived at least once before this.
                    var proxy = this.Facade.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
                    proxy.GetWorldBoss(this.mInnerData.id, this.mInnerData.from);
                }
                break;
            case "world_boss_need_refresh":
                {
                    this.mNeedRefresh = true;
                }
                break;
            case "world_boss_remove":
                {
                    var tabCellVO = notification.Body as WorldBossTabItem;
                    this.mInnerView.RemoveItem(tabCellVO.tab, tabCellVO.item);
                }
                break;
            case "world_boss_release":
                {
                    this.mInnerView.releaseView.gameObject.SetActive(true);
                    this.mInnerView.releaseView.SetContent(notification.Body as WorldBossItemVO);
                }
                break;
            case "world_boss_release_ok":
                {
                    this.mInnerView.releaseView.gameObject.SetActive(false);
                    var vo = notification.Body as WorldBossVO;
                    // The release result is written back into the `MyDiscovery` tab, matched by
                    // cell id, so that row shows the new release flags.
                    this.mInnerView.UpdateItem(WorldBossTab.MyDiscovery, vo.boss);
                }
                break;
            case "world_boss_search":
                {
                    this.mInnerView.searchView.gameObject.SetActive(true);
                    // Opens the search dialog with no boss. A match comes back later in
                    // `world_boss_search_ok`.
                    this.mInnerView.searchView.SetContent(null);
                }
                break;
            case "world_boss_search_ok":
                {
                    var vo = notification.Body as WorldBossVO;
                    this.mInnerView.searchView.SetContent(vo.boss);
                }
                break;
            case "world_boss_rewards":
                {
                    var proxy = this.Facade.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
                    proxy.GetRewards();
                }
                break;
            case "world_boss_rewards_ok":
                {
                    var vo = notification.Body as WorldBossListVO;
                    this.mInnerView.ToggleTab(WorldBossTab.Rewards);
                    this.mInnerView.UpdateTable(WorldBossTab.Rewards, vo.bosses);
                }
                break;
            case "world_boss_claim_reward":
                {
                    var vo = notification.Body as WorldBossClaimVO;
                    // Refreshes the claimed row, then shows the won rewards in the shared reward
                    // dialog, titled with the floor reward title key.
                    this.mInnerView.UpdateItem(WorldBossTab.Rewards, vo.claimItem);
                    this.mInnerView.rewardView.setRewards(vo.rewards, -1, -1);
                    // The title label's `DUILocalize` component is switched off before the title
                    // is set.
                    this.mInnerView.rewardView.TitleText.GetComponent<DUILocalize>().enabled = false;
                    this.mInnerView.rewardView.SetTitleText("bossTower.floor.rewardTitle");
                    this.mInnerView.rewardView.gameObject.SetActive(true);

                    // Decrements, then clamps so the badge never goes negative: a count of 1
                    // becomes 0, and a count of 0 becomes -1 and is clamped back to 0.
                    this.mInnerData.rewardCount = Mathf.Max(--this.mInnerData.rewardCount, 0);
                    this.SendNotification("set_side_bar_tip", new SideButtonTipVO("world_boss_rewards", this.mInnerData.rewardCount));
                }
                break;
            case "world_boss_claim_all_rewards":
                {
                    var vo = notification.Body as WorldBossClaimVO;
                    this.mInnerView.ToggleTab(WorldBossTab.Rewards);
                    // Passing null empties the rewards table: `WorldBossTable.SetContent` hides
                    // every cell and adds none.
                    this.mInnerView.UpdateTable(WorldBossTab.Rewards, null);
                    this.mInnerView.rewardView.setRewards(vo.rewards, -1, -1);
                    this.mInnerView.rewardView.TitleText.GetComponent<DUILocalize>().enabled = false;
                    this.mInnerView.rewardView.SetTitleText("bossTower.floor.rewardTitle");
                    this.mInnerView.rewardView.gameObject.SetActive(true);

                    // After claiming all, nothing is left to claim, so the badge is zeroed rather
                    // than decremented.
                    this.mInnerData.rewardCount = 0;
                    this.SendNotification("set_side_bar_tip", new SideButtonTipVO("world_boss_rewards", this.mInnerData.rewardCount));
                }
                break;
            case "world_boss_logs":
                {
                    var proxy = this.Facade.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
                    proxy.GetLogs();
                }
                break;
            case "world_boss_logs_ok":
                {
                    var vo = notification.Body as WorldBossListVO;
                    this.mInnerView.ToggleTab(WorldBossTab.Logs);
                    this.mInnerView.UpdateTable(WorldBossTab.Logs, vo.bosses);
                }
                break;
            case "world_boss_log":
                {
                    var vo = notification.Body as WorldBossItemVO;
                    // Updates the log row, then opens the log detail dialog for the same entry.
                    this.mInnerView.UpdateItem(WorldBossTab.Logs, vo);

                    this.mInnerView.logView.gameObject.SetActive(true);
                    this.mInnerView.logView.SetContent(vo);
                }
                break;

            case "world_boss_abyss":
                {
                    var proxy = this.Facade.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
                    proxy.GetAbyssBosses();
                }
                break;
            case "world_boss_abyss_ok":
                {
                    var vo = notification.Body as AbyssBossGetVO;
                    this.mInnerView.ToggleTab(WorldBossTab.Abyss);
                    this.mInnerView.UpdateTable(WorldBossTab.Abyss, vo.boss);
                }
                break;
            case "world_boss_abyss_enter":
                {
                    // Remembered so that the purchase callback and the later challenge
                    // notification know which boss and ticket are meant.
                    this.mCurChallenge = notification.Body as AbyssBossItemVO;

                    var itemProxy = this.Facade.RetrieveProxy("ItemProxy") as ItemProxy;
                    // If the player owns fewer tickets than the boss needs, a use-item prompt
                    // offers to buy them, with `OnBuyItem` as its callback. Otherwise the
                    // challenge starts at once.
                    if (itemProxy.GetItemCount(this.mCurChallenge.ticketId) < this.mCurChallenge.ticketCnt)
                    {
                        UseItemConfirmationVO itemPromptVO = new UseItemConfirmationVO(string.Empty, this.mCurChallenge.ticketId, this.mCurChallenge.ticketCnt, false, OnBuyItem, UseItemConfirmationVO.UseItemType.NormalType);
                        this.Facade.SendNotification("module_use_item_prompt", itemPromptVO);
                    }
                    else
                    {
                        this.Facade.SendNotification("world_boss_abyss_challenge");
                    }
                }
                break;
            case "world_boss_abyss_challenge":
                {
                    // Does nothing unless an abyss boss was chosen first through
                    // `world_boss_abyss_enter`.
                    if (this.mCurChallenge != null)
                    {
                        this.mInnerView.UpdateTicket(this.mInnerData.ticketId);
                        var proxy = this.Facade.RetrieveProxy("WorldBossProxy") as WorldBossProxy;
                        proxy.AbyssBossChallenge(this.mCurChallenge.worldBossId);
                    }
                }
                break;
            case "world_boss_abyss_vs":
                {
                    // Flags a reload so the boss lists are current when the player comes back from
                    // the battle.
                    this.mNeedRefresh = true;

                    var proxy = ApplicationFacade.Instance.RetrieveProxy("VersusProxy") as VersusProxy;
                    // The battle id from the challenge reply and the tag "world_boss" are passed
                    // to the versus proxy as an object array.
                    proxy.EnterVersusBoss(new object[] { (notification.Body as AbyssBossChallengeVO).battleId, "world_boss" });
                }
                break;

            case "world_boss_help":
                {
                    this.SendNotification("module_feature_help", HelpPages.HELP_TYPE.WORLDBOSS);
                }
                break;
            case "world_boss_back":
                {
                    // Tabs at or after `Logs` in enum order go back to `MyDiscovery` instead of
                    // leaving. A list tab leaves to the quest area when the data came from
                    // `QuestPanelMediator`, and otherwise pops the module stack.
                    if (this.mInnerView.curTab >= WorldBossTab.Logs)
                    {
                        this.mInnerView.ToggleTab(WorldBossTab.MyDiscovery);
                    }
                    else if (this.mInnerData.from == "QuestPanelMediator")
                    {
                        this.SendNotification("module_quest_area");
                    }
                    else
                    {
                        this.SendNotification("popModuleStack");
                    }
                }
                break;
            case "result_error_pop_finished":
                {
                    var body = notification.Body as BaseVO;
                    // An error with code 10897 sends the player to the quest module. A failed
                    // `WorldBossService.battle` call shows the module on top of the module stack
                    // again.
                    if (body.code == 10897)
                    {
                        this.SendNotification("sideBarClick", "module_quest");
                    }
                    else if (body.action == "WorldBossService.battle")
                    {
                        var proxy = this.Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
                        this.SendNotification("moduleStackShow", proxy.PeekModule());
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Callback of the ticket purchase prompt. A refusal does nothing.
    /// </summary>
    private void OnBuyItem(bool buy)
    {
        if (buy)
        {
            if (this.mCurChallenge != null)
            {
                var itemProxy = this.Facade.RetrieveProxy("ItemProxy") as ItemProxy;
                // Buys the missing tickets for the remembered boss and passes the
                // `world_boss_abyss_challenge` name along to `BuyItems`.
                itemProxy.BuyItems(this.mCurChallenge.ticketId, this.mCurChallenge.ticketCnt, 0, "world_boss_abyss_challenge", null);
            }
        }
    }
}
