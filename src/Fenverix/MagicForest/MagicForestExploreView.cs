/*
 * Shows a running exploration: a countdown to its finish time, one reward row per reward item with
 * a formatted description, a status label that switches from in-progress to finished, and an
 * on-demand summary list. Reward rows are destroyed and re-instantiated under RewardsRoot/Anchor
 * each time a non-empty reward array arrives. m_rewardsItem keeps the latest set of rows for
 * filling.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Fenverix.MagicForest
{
    public class MagicForestExploreView : View.BaseView
    {
        [SerializeField]
        private CountDown m_TimeCounter;
        [SerializeField]
        private Fenverix.QuestAutoExplore.QuestAutoExploreRewardItem m_rewardItemPrefab;
        [SerializeField]
        private TotalListView m_totalRewardsView;
        [SerializeField]
        private UILabel m_exploreStatusLabel;

        private Fenverix.QuestAutoExplore.QuestAutoExploreRewardItem[] m_rewardsItem = new global::Fenverix.QuestAutoExplore.QuestAutoExploreRewardItem[0];

        public void SetContent(ForestExploreVO _exlporeVO)
        {
            SetTimeCountDonw(_exlporeVO.FinishedTime);
            var items = _exlporeVO.BaseItemRewards;
            SetRewardItemData(items);
            m_totalRewardsView.CloseView();
        }

        private void CreateRewardItem(int count)
        {
            // With zero rewards nothing is cleared or created, so rows from the last call stay and
            // receive empty descriptions in SetRewardItemData.
            if(count <= 0){
                return;
            }
            ClearRewardsItems();
            GameObject anchor = transform.Find("RewardsRoot/Anchor").gameObject;
            m_rewardsItem = InstantiateHelper.MulitInstantiate<Fenverix.QuestAutoExplore.QuestAutoExploreRewardItem>(anchor,m_rewardItemPrefab, count);
        }

        // 设置Item
        private void SetRewardItemData(CommonlyVO.BaseItemVO[] _rewardsVO)
        {
            var rewardsBaseItemsCount = _rewardsVO == null ? 0 : _rewardsVO.Length;
            CreateRewardItem(rewardsBaseItemsCount);

            string itemName = string.Empty;
            for (int i = 0; m_rewardsItem != null && i < m_rewardsItem.Length; i++)
            {
                string _desc = string.Empty;
                if (i < rewardsBaseItemsCount)
                {
                    itemName = ItemHelper.GetItemName(_rewardsVO[i].type, _rewardsVO[i].subtype);
                    _desc = DataStr.getString("enchanted_forest.description.17", itemName, _rewardsVO[i].count);
                }
                m_rewardsItem[i].SetContent(_desc);
            }
        }

        // 设置倒计时
        private void SetTimeCountDonw( int _finishedTimeStamp)
        {
            // Remaining seconds are the finish stamp minus the current game time, floored at zero:
            // finish 1000 at game time 940 gives 60, while game time 1010 gives 0 and shows the
            // finished text right away.
            int _time = _finishedTimeStamp - (int)ApplicationProxy.GameTime;
            _time = Mathf.Max(0, _time);
            m_TimeCounter.CountDownSecond = _time;
            SetStatusLable(_time <= 0);
            m_TimeCounter.OnTimeUp = (_go) =>
            {
                SetStatusLable();
            };
        }

        private void ClearRewardsItems()
        {
            var pranent = transform.Find("RewardsRoot/Anchor");
            for (int i = 0, end = pranent.childCount; i < end; i++)
            {
                // Unity destroys objects at the end of the frame, so the children stay in place
                // and the indices remain valid while this loop runs.
                UnityEngine.Object.Destroy(pranent.GetChild(i).gameObject);
            }
        }

        public void ShowTotalRewardsView(CommonlyVO.BaseItemVO[] _data)
        {
            m_totalRewardsView.ConfirmHandler = () =>
            {
                m_totalRewardsView.CloseView();
            };
            // Each call replaces the confirm handler with one that only closes the list, and
            // passes the rewards through ItemHelper.MergetBaseItemArray before display.
            m_totalRewardsView.SetContent(ItemHelper.MergetBaseItemArray(_data));
        }

        private void SetStatusLable(bool isExploreFinished = true)
        {
            Func<string, string> get = (_str) => { return DataStr.getString(_str); };
            // True selects description.19 as the finished text and false selects description.18;
            // the default is true, which the countdown's time-up handler relies on.
            m_exploreStatusLabel.text = isExploreFinished ? get("enchanted_forest.description.19") : get("enchanted_forest.description.18");
        }
    }
}
