/*
 * Mediates the forest opponent-selection screen. The enemy-search notification first asks
 * MagicForestProxy for enemies. When the server reply arrives under the same name, it builds
 * MagicForestBattleView and fills it with the enemies, the attempt counts and the refresh
 * countdown. Reward text from the predator-rewards notification is parsed and held until the
 * module is next switched in, where it is shown once as a gift view. View callbacks for buying
 * extra attempts and for the refresh countdown running out are forwarded to the proxy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace Fenverix.MagicForest
{
    /// <summary>
    /// 精灵森林野怪挑战界面中介
    /// </summary>
    public class MagicForestBattleMediator : BaseMediator
    {
        public MagicForestBattleMediator(object view) : base(view)
        {
        }

        #region properties
        private MagicForestBattleView innverView
        {
            get { return View as MagicForestBattleView; }
        }

        private Fenverix.MagicForest.MagicForestProxy m_magicForestProxy
        {
            get
            {
                return Facade.RetrieveProxy<MagicForestProxy>();
            }
        }
        #endregion

        /// <summary>
        /// Rewards parsed from the last predator-rewards notification; non-null only between that
        /// notification and the next OnModuleSwitchedIn, which shows and clears them.
        /// </summary>
        private CommonlyVO.BaseItemVO[] m_PredatorRewards;

        public override IList<string> ListNotificationInterests()
        {
            IList<string> interests = base.ListNotificationInterests();
            interests.Add("magicforest_find_enemys");
            interests.Add("magicforest_predator_rewards");
            return interests;
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            base.HandleNotification(notification);
            var magicForestProxy = m_magicForestProxy;
            switch (notification.Name)
            {
                case "magicforest_find_enemys":
                    {
                        // The same notification name serves as both request and reply; only the
                        // server's reply carries a ForestEnemysVO body, so the other branch starts
                        // the request.
                        if (NotificationType.IsServerResponse(notification))
                        {
                            // server response.
                            InitView();
                            SafePush(false);
                            ForestEnemysVO forestEnemysVO = notification.Body as ForestEnemysVO;
                            innverView.SetContent(forestEnemysVO);

                            var leftTimes = magicForestProxy.EntranceVO.config.predatoryTimes;
                            // The first argument is the configured attempt count and the second is
                            // that count less the battles already recorded; for example, 5
                            // configured and forestBattle.total of 2 give a label of 3 / 5.
                            innverView.SetPredatorTimes(leftTimes, leftTimes - forestEnemysVO.forestBattle.total);

                            int timeInteval = magicForestProxy.GetRefreshPredatorTime();
                            innverView.SetRefreshCountDown(timeInteval);
                        }
                        else
                        {
                            // send request.
                            magicForestProxy.ReqFindEnemys();
                        }
                        break;
                    }
                case "magicforest_predator_rewards":
                    // The body must be non-null; its text is parsed into reward items that are
                    // only stored here, not shown.
                    var param = notification.Body.ToString();
                    SetPredatorReward(param);
                    break;
            }
        }

        /// <summary>
        /// 掠夺成功后的额外奖励
        /// </summary>
        private void SetPredatorReward(string _str)
        {
            m_PredatorRewards = ItemHelper.ConvertToBaseItemVoArray(_str);
        }

        public override void OnModuleSwitchedIn()
        {
            base.OnModuleSwitchedIn();
            MainContainer.SetBackground("Temp/MagicForest/bg_forest_explore01");
            SendNotification("showSideToolBar", "magicForest_battle_ground");

            if (m_PredatorRewards != null)
            {
                SendNotification("show_anniversary_gift_view", new GiftVO(m_PredatorRewards));
                // Clearing after sending makes the gift view appear once per reward notification
                // rather than on every return to this module.
                m_PredatorRewards = null;
            }
        }

        protected override void InitFinished()
        {
            innverView.BuyPredatorEvent = () =>
            {
                Facade.RetrieveProxy<MagicForestProxy>().ReqBuyPredatorTimes();
            };

            // The view copies RefreshTimeUp into its countdown in its own Start, so this
            // assignment reaches the countdown only if it happens before that Start runs.
            innverView.RefreshTimeUp = OnRefreshTimeUp;
        }

        public override void OnModuleReturned(string lastModule)
        {
            base.OnModuleReturned(lastModule);
            // Returning from any module other than BillBoardMediator re-requests the enemy list,
            // and the reply then refreshes the screen through HandleNotification.
            if (lastModule != "BillBoardMediator")
            {
                FacadeUtils.RetrieveProxy<MagicForestProxy>(Facade).ReqFindEnemys();
            }
        }

        private void OnRefreshTimeUp(GameObject go)
        {
            m_magicForestProxy.PredatorRefreshTimeUp();
        }
    }
}
