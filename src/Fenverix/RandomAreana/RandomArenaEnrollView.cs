/*
 * Enrollment panel for the arena. It shows the gem entrance price and the player's rank entry, and
 * scales in with a screen mask while enabled. It raises events for closing and for enrolling with
 * gems or with an item, and the owner subscribes to these events.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RandomArenaEnrollView : MonoBehaviour
    {
        [SerializeField]
        private UILabel m_gemCostLable;

        [SerializeField]
        private PlayerBattleRewardRankItem m_userRankView;

        public event Action ViewClosed;

        public event Action EnrollWhitGems;

        public event Action EnrollWhitItem;

        public void SetContent(EntranceStatusVO _data)
        {
            m_gemCostLable.text = _data.entrancePrice.ToString();
            SetUserRankInfo(_data.userrank);
        }

        void OnEnable()
        {
            // Tweens the scale to 1 over 0.5 seconds with an InQuint ease.
            this.transform.DOScale(1, 0.5f)
                .SetEase(Ease.InQuint);
            MainContainer.ShowScreeMaskWhitCounter(this, true, false, 0.3f, 0.7f);
        }

        void OnDisable()
        {
            MainContainer.ShowScreeMaskWhitCounter(this, false, false, 0, 0.7f);
        }

        void OnViewClose()
        {
            // Deactivating first runs OnDisable, which hides the mask, before listeners hear about
            // the close.
            this.gameObject.SetActive(false);
            if (ViewClosed != null)
            {
                ViewClosed();
            }
        }

        void OnEnrollWhitGemsClick()
        {
            if (EnrollWhitGems != null)
                EnrollWhitGems();
        }

        void OnEnrollWhitItemsClick()
        {
            if (EnrollWhitItem != null)
                EnrollWhitItem();
        }

        void SetUserRankInfo(RankItemInof _userRank)
        {
            m_userRankView.SetContent(_userRank);
        }
    }
}
