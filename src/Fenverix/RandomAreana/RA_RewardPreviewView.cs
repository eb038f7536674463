/*
 * Scrollable list of reward rows for the preview window. SetContent shows a screen mask, waits
 * briefly, then creates one RA_RewardPreviewItem per entry under the drag panel. While creation
 * runs, the view is registered as a connecting watcher, and it is removed after a further delay
 * once all items exist. Closing raises the Sender event and hides the mask.
 */
using System;
using DG.Tweening;
using Fenverix.Common;
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RA_RewardPreviewView : MonoBehaviour, IMediatorSender
    {
        [SerializeField]
        RA_RewardPreviewItem
            itemPrefab;

        [SerializeField]
        UIDraggablePanel
            dragPanel;

        public event Action<string, object> Sender;

        void OnEnable()
        {
        }

        public void SetContent(RA_RewardsVO[] rewards)
        {
            MainContainer.ShowScreeMaskWhitCounter(this, true, false, 0.5f, 0.7f);
            // Delays item creation by 50, in FPSDisplay.SetTimeout units, after the mask appears.
            FPSDisplay.SetTimeout(50, () =>
            {
                InstatiateItem(rewards);
            });
        }

        void InstatiateItem(RA_RewardsVO[] rewards)
        {
            UITable _tab = dragPanel.GetComponent<UITable>();
            ConnectingHelper.Instance.AddWatcher(this);
            InstantiateHelper.MulitInstantiateCoroutine<RA_RewardPreviewItem>(dragPanel.gameObject,
                itemPrefab,
                rewards.Length,
                (_idx, _item) =>
                {
                    _item.gameObject.SetActive(true);
                    _item.SetContent(rewards[_idx]);
                    // The table is repositioned after each item, so rows take their order while
                    // creation is still running.
                    _tab.Reposition();
                },
                (_arr) =>
                {
                    // A second delay lets the items finish their own content before the panel
                    // resets its scroll position and the table lays out again.
                    FPSDisplay.SetTimeout(100, () =>
                    {
                        //SetContent 果然不在同一帧加载
                        dragPanel.resetPosition = true;
                        dragPanel.GetComponent<UITable>().repositionNow = true;
                        ConnectingHelper.Instance.RemoveWathcer(this);
                    });
                });
        }

        void OnCloseClick()
        {
            // Sender needs a subscriber here. The mask is hidden after the close message is sent.
            Sender(NotificationName.constants_close, null);
            MainContainer.ShowScreeMaskWhitCounter(this, false, false, 0, 0.7f);
        }
    }
}
