/*
 * Popup describing a tower floor. Awake finds the labels, boss card and reward and key widget rows
 * once, and SetContent fills them from a floor record. A scale tween plays forwards to show the
 * popup and in reverse to close it, and confirming raises OnEnterClickEvent with the stored floor
 * before closing.
 */
using UnityEngine;

namespace NewBossTower
{
	public class NBT_EnterTipView : MonoBehaviour {

        private UILabel lab_desc;
        private UILabel lab_title;

        private Card bossCard;
        private CommonReward[] rewards;
		private CommonReward[] keys;

        private TweenScale showInTweener;

        private NewBossTowerData.Floors2VO floorVO;

        public event System.Action<NewBossTowerData.Floors2VO> OnEnterClickEvent;

        void Awake()
        {
            AttachComponents();
           
        }

        void AttachComponents()
        {
            lab_title = transform.Find("1_Top/4_Title").GetComponent<UILabel>();
            lab_desc = transform.Find("Desc/Lab_desc").GetComponent<UILabel>();
            bossCard = transform.Find("Boss/boss").GetComponent<Card>();
            // Widget counts are fixed by the prefab's children; SetWidgets fits the data to them.
            rewards = transform.Find("Rewards/rewards").GetComponentsInChildren<CommonReward>();
			keys = transform.Find("Keys/keys").GetComponentsInChildren<CommonReward>();
			showInTweener = GetComponent<TweenScale>();
        }

        public void SetContent(NewBossTowerData.Floors2VO floorVO)
        {
            this.floorVO = floorVO;

            // Activated before the tween plays, so the show animation is visible.
            gameObject.SetActive(true);
            ShowIn();
			// The boss card comes from the shared NBT_Helper singleton, looked up by the floor's
			// boss id.
			bossCard.SetContent(BaseSingleton<NBT_Helper>.Instance.GetBossCard(floorVO.bossId), null);
            SetWidgets(rewards, floorVO.rewards);
            SetWidgets(keys, floorVO.keys);
        }

        /// <summary>
        /// Fills the first widgets that have data and hides the rest; e.g. 4 widgets and 2 rewards
        /// fill two and hide two. Null data hides all of them, and extra data past the widget count
        /// is dropped.
        /// </summary>
        void SetWidgets(CommonReward[] widgets, QuestRewardNewVO[] data)
        {
            if (widgets == null)
                return;

            int index = 0;
            int length = data != null ? data.Length : 0;
            for (; index < widgets.Length; index++) {
                widgets[index].gameObject.SetActive(index < length);
                if (index < length) {
                    
                    widgets[index].SetContent(data[index]);
                }
            }
        }

        void ShowIn(bool show = true )
        {
			// The same tween serves both directions: true plays it forwards and false in reverse.
			showInTweener.Play(show);
        }

        void onCloseClick()
        {
            CloseView();
        }

        /// <summary>
        /// Listeners receive the floor stored by the last SetContent call, before the popup closes.
        /// </summary>
        public void onOkClick()
        {
            if (OnEnterClickEvent != null) {
                OnEnterClickEvent(floorVO);
            }
            CloseView();
        }

        void CloseView()
        {
			ShowIn(false);
        }
	

	}
}
