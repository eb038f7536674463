/*
 * Builds one row of the reward preview: a level sprite, a win-count label and a list of reward
 * icons, with the row background stretched to the icons' height. The icons are created through the
 * coroutine-based helper, so the grid reposition and background resize wait for its completion
 * callback.
 */
using UnityEngine;
using Fenverix.Common;

namespace Fenverix.RandomAreana
{
    public class RA_RewardPreviewItem : MonoBehaviour
    {
        [SerializeField]
        CommonReward
            rewardPrefab;

        [SerializeField]
        GameObject
            go_rewardRoot;

        [SerializeField]
        UILabel
            lab_winCount;

        [SerializeField]
        UISprite
            spr_level;

        [SerializeField]
        Transform
            trans_bg;

        UIGrid RewardsUITable
        {
            // Looked up on every access instead of being cached.
            get { return this.go_rewardRoot.GetComponent<UIGrid>(); }
        }

        public void SetContent(RA_RewardsVO rewardsVO)
        {
            // The sprite name is built from the level; for example, level 3 gives "level_3".
            spr_level.spriteName = "level_" + rewardsVO.level;
            lab_winCount.text = DataStr.getString("gvg.resultRank.text.koLeft", rewardsVO.win);
            SetRewards(rewardsVO.rewards);
        }

        void SetRewards(RewardBaseVO[] rewards)
        {
            InstantiateHelper.MulitInstantiateCoroutine<CommonReward>(go_rewardRoot,
                rewardPrefab,
                rewards.Length,
                (_idx, _item) =>
                {
                    _item.gameObject.SetActive(true);
                    _item.SetItem(rewards[_idx]);
                },
                (_arr) =>
                {
                    // Repositioning first means the bounds below measure the laid-out grid.
                    RewardsUITable.Reposition();
                    UpdateBgSize();
                });
        }

        void UpdateBgSize()
        {
            Vector3 _boundsSize = NGUIMath.CalculateRelativeWidgetBounds(this.go_rewardRoot.transform).size;
            Vector3 _ori_BgLocalScale = trans_bg.localScale;
            // The background's y scale is the icon bounds height plus 20; for example, bounds 180
            // high give a scale of 200. The x and z values are kept.
            _ori_BgLocalScale.y = _boundsSize.y + 20;
            this.trans_bg.localScale = _ori_BgLocalScale;
        }
    }
}
