/*
 * Fills the forest detail panel from a ForestDetailVO: a title looked up by forest id, a fixed
 * description, the four material rewards parsed from strings and sorted by ascending count, and
 * string-table captions for each weight label.
 */
using System;
using UnityEngine;
using Fenverix.MagicForest;

namespace Fenverix.MagicForest
{
    public class MagicForestDetailView : MonoBehaviour
    {
        [SerializeField]
        private  UILabel  m_labTitle;
        [SerializeField]
        private  UILabel  m_labDescription;
        [SerializeField]
        private  CommonReward[] m_rewardsItem;
        [SerializeField]
        private UILabel[] m_labWeight;

        public void SetContent(ForestDetailVO _detailVo)
        {
            // Forest id 2 gives the key enchanted_forest.title.02; the literal 0 is always
            // prefixed, so id 12 gives .012.
            m_labTitle.text = DataStr.getString(string.Format("enchanted_forest.title.0{0}",_detailVo.forestId));
            m_labDescription.text = DataStr.getString("enchanted_forest.description.00");
            var materialA = ItemHelper.GetBaseItemVoFormString(_detailVo.materialA);
            var materialB = ItemHelper.GetBaseItemVoFormString(_detailVo.materialB);
            var materialC = ItemHelper.GetBaseItemVoFormString(_detailVo.materialC);
            var materialD = ItemHelper.GetBaseItemVoFormString(_detailVo.materialD);
            var _data = new CommonlyVO.BaseItemVO[] { materialA, materialB, materialC, materialD };
            SortRewardItemdsData(_data);
            SetRewardsItem(_data);
            SetWeightLable();
        }
        private  void SetRewardsItem( CommonlyVO.BaseItemVO[] _datas)
        {
            for (int i = 0; i < m_rewardsItem.Length; i++ )
            {
                // Indexes the four-element array built in SetContent by slot number, so the panel
                // must not have more than four reward slots.
                m_rewardsItem[i].SetItem(_datas[i]);
            }
        }

        private void SortRewardItemdsData(CommonlyVO.BaseItemVO[] _datas)
        {
            Array.Sort(_datas, (_lhs, _rhs) => 
            {
                // 奖励由 少到多
                 return _lhs.count.CompareTo(_rhs.count);
            });
        }

        private void SetWeightLable()
        {
            for(int i = 0; i <  m_labWeight.Length;i++)
            {
                // Label i reads the key enchanted_forest.magnitude.0 followed by i + 1, giving .01
                // for the first label.
                m_labWeight[i].text = DataStr.getString("enchanted_forest.magnitude.0" + (i + 1));
            }
        }
    }
}
