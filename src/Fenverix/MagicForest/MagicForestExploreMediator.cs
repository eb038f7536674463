/*
 * Mediates the exploration screen that MagicForestMediator opens when an exploration is already
 * running. The enter notification builds the view and fills it with a ForestExploreVO. The claim
 * notification either claims the reward or refreshes the exploration, depending on the proxy's
 * finished check. The total-rewards notification opens the summary list from the entrance data.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace Fenverix.MagicForest
{
    /// <summary>
    /// 精灵森林探索界面中介
    /// </summary>
    public class MagicForestExploreMediator : Fenverix.View.BaseMediator
    {
        public MagicForestExploreMediator(object view) : base(view)
        {
        }
        #region properties
        private MagicForestExploreView innerView
        {
            get
            {
                return this.ViewComponent as MagicForestExploreView;
            }
        }
        #endregion

        public override IList<string> ListNotificationInterests()
        {
            var interests = base.ListNotificationInterests();
            interests.Add("magicforest_explore_enter");
            interests.Add("magicforest_claim_rewards");
            interests.Add("magicforest_total_rewards");
            return interests;
        }
        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            var magicForestProxy = FacadeUtils.RetrieveProxy<MagicForestProxy>(Facade);
            switch (notification.Name)
            {
                case "magicforest_explore_enter":
                    {
                        // 进入探索界面
                        InitView();
                        SafePush(false);
                       
                        // The body comes from MagicForestMediator as the entrance data's
                        // CurrenForestPlayerInfo.
                        innerView.SetContent(notification.Body as ForestExploreVO);

                    } break;
                case "magicforest_claim_rewards":
                    {
                        // One notification covers both outcomes: a finished exploration is
                        // claimed, and otherwise the exploration state is requested again.
                        if (magicForestProxy.IsExlporeFinished())
                        {
                            magicForestProxy.ReqClaimReward();
                        }
                        else
                        {
                            magicForestProxy.ReqRefreshExplore();
                        }
                    } break;
                case "magicforest_total_rewards":
                    var vo = notification.Body as MagicForestEntranceVO;
                    // The body must be a MagicForestEntranceVO; its reward array is handed to the
                    // summary view as is.
                    innerView.ShowTotalRewardsView(vo.CurrenForestPlayerInfo.BaseItemRewards);
                    break;
            }
        }

        public override void OnModuleSwitchedIn()
        {
            base.OnModuleSwitchedIn();
            MainContainer.SetBackground("Temp/MagicForest/bg_forest_explore01");
            SendNotification("showSideToolBar", "module_magicForest_exlpore");  
        }
    }
}
