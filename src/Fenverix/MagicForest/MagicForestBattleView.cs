/*
 * Shows up to m_Enemys.Length opponents scattered on a three-column grid, plus an info panel with
 * the chosen opponent's rewards, the attempt label and a countdown to the next list refresh.
 * SetContent stores the enemy data and lays out the markers. Clicking a marker records the pick
 * and fills the panel, and the fight action later reads that pick to ask MagicForestProxy to
 * attack. Buying attempts and the countdown ending are passed out through the public
 * BuyPredatorEvent and RefreshTimeUp delegates for the mediator to handle.
 */
using UnityEngine;
using System;

namespace Fenverix.MagicForest
{
    public class MagicForestBattleView : View.BaseView
    {
        [SerializeField]
        private GameObject[] m_Enemys;
        [SerializeField]
        private GameObject m_EnemyInfoPanel;
        [SerializeField]
        private CommonReward[] m_EnemyRewardItems;

        /// <summary>
        /// 刷新次数倒计时
        /// </summary>
        [SerializeField]
        private CountDown m_refreshTimesCountDown;

        [SerializeField]
        private UILabel m_PredatorTimesLabel;
        /// <summary>
        /// 没有对手的提示
        /// </summary>
        [SerializeField]
        private GameObject m_NoEnemyTip;

        private Fenverix.MagicForest.ForestEnemysVO m_enemysVO;
        private Func<string> getTargetPlayerId = null;
        private readonly int COLUMNS = 3;
        public Action BuyPredatorEvent = null;

        public Action<GameObject> RefreshTimeUp = null;

        private void Start()
        {
            for (int i = 0; i < m_Enemys.Length; i++)
            {
                // Copying the loop variable gives each click handler its own index; capturing i
                // directly would leave every handler with the value i has after the loop.
                int _idx = i;
                UIEventListener.Get(m_Enemys[i]).onClick = (_go) =>
                {
                    PointClickHandler(_idx);
                };
            }

            m_refreshTimesCountDown.prefix = DataStr.getString("enchanted_forest.description.24"); // 下次刷新列表;
            // The delegate's current value is copied here, so a later change to RefreshTimeUp does
            // not reach the countdown; BuyPredatorEvent, by contrast, is read at click time.
            m_refreshTimesCountDown.OnTimeUp = RefreshTimeUp;

            UIEventListener.Get(transform.Find("BattleTimes/BuyTimesButton").gameObject).onClick = (_go) =>
            {
                if (BuyPredatorEvent != null)
                {
                    BuyPredatorEvent();
                }
            };
        }

        public void SetContent(Fenverix.MagicForest.ForestEnemysVO _forestEnemysVO)
        {
            // Drops the pick made on the previous list before the new data replaces it.
            getTargetPlayerId = null;
            m_enemysVO = _forestEnemysVO;
            RandomEnemysPosition();
            int enemysCount = _forestEnemysVO.realRandomPlayers == null ? 0 : _forestEnemysVO.realRandomPlayers.Count;
            for (int i = 0; i < m_Enemys.Length; i++)
            {
                // Markers beyond the number of players are hidden, and players beyond the number
                // of markers get no marker.
                m_Enemys[i].SetActive(i < enemysCount);
            }
            ShowEnemyInfoPanle(false);

            m_NoEnemyTip.SetActive(enemysCount == 0);
        }
        public void ShowEnemyInfo(CommonlyVO.BaseItemVO[] _rewards)
        {
            ShowEnemyInfoPanle();
            var rewardsCount = _rewards == null ? 0 : _rewards.Length;
            for (int i = 0; i < m_EnemyRewardItems.Length; i++)
            {
                // Slots beyond the reward count are hidden, and rewards beyond the slot count are
                // not displayed.
                m_EnemyRewardItems[i].gameObject.SetActive(i < rewardsCount);
                if (i < rewardsCount)
                {
                    m_EnemyRewardItems[i].SetItem(_rewards[i]);
                }
            }
        }

        private void RandomEnemysPosition()
        {
            Func<int, Vector2> pointIdxCalulator = (_index) =>
            {
                // Index 4 with three columns lands in column 1, row 1, at (300, -200), before a
                // random offset of up to 50 units in any direction.
                Vector2 evernPos = new Vector2(_index % COLUMNS * 300, _index / COLUMNS * -200);
                return evernPos += UnityEngine.Random.insideUnitCircle * 50;
            };
            for (int i = 0; i < m_Enemys.Length; i++)
            {
                m_Enemys[i].transform.localPosition = pointIdxCalulator(i);
            }
        }

        private void PointClickHandler(int _idx)
        {
            getTargetPlayerId = () =>
            {
                // The id is looked up when the fight is requested, not at click time, from
                // whatever m_enemysVO holds then.
                return m_enemysVO.realRandomPlayers[_idx].enemyId;
            };
            ShowEnemyInfo(m_enemysVO.realRandomPlayers[_idx].BaseItemVOs);
        }
        private void ShowEnemyInfoPanle(bool show = true)
        {
            // Passes this view as the owner for MainContainer's mask counter, with the same flag
            // as the panel's visibility.
            MainContainer.ShowScreeMaskWhitCounter(this, show);
            m_EnemyInfoPanel.SetActive(show);
            if (show)
            {
                DoTweenHelper.SimpleScaleTwenn(m_EnemyInfoPanel.transform);
            }
        }
        // 点击攻击
        private void OnFightClick()
        {
            ShowEnemyInfoPanle(false);
            MagicForestProxy magicForestProxy = FacadeUtils.RetrieveProxy<MagicForestProxy>(ApplicationFacade.Instance);
            magicForestProxy.ReqAttackTarget(getTargetPlayerId());
        }

        public void SetRefreshCountDown(int seconds)
        {
            m_refreshTimesCountDown.SetCountDown(seconds);
        }

        public void SetPredatorTimes(int totalTimes, int leftTimes)
        {
            // Produces text of the form label : left / total, with the label taken from the string
            // table.
            m_PredatorTimesLabel.text = string.Format("{0} : {1} / {2}", DataStr.getString("enchanted_forest.description.23"), leftTimes, totalTimes);
        }

        private void OnCancleClick()
        {
            ShowEnemyInfoPanle(false);
        }
    }
}
