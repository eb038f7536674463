/*
 * Turns exploration progress into a scrolling text feed. SetContent builds one localized line per
 * progress entry into a queue. SetItems writes the next line into a recycled slot, raises the
 * container by one row once a few lines have been shown, and calls itself again every 2 seconds
 * through Invoke while lines remain. The slots in items_test are used as a ring: after each scroll
 * the front slot drops by the whole ring height and rejoins the back of the queue. StopShow clears
 * the queue, cancels the timer and blanks every slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenverix.QuestAutoExplore
{
    public class QuestAutoExploreRewardManager : MonoBehaviour
    {
        /// <summary>
        /// Row height: each scroll raises the container by this amount, and a recycled slot drops
        /// by size times the slot count, e.g. 160 with 4 slots.
        /// </summary>
        private const int size = 40;
        [SerializeField]
        private GameObject container;
        [SerializeField]
        private GameObject prefab;
        [SerializeField]
        private QuestAutoExploreRewardItem[] items_test;

        private int curIndex;
        private Queue<string> list;
        /// <summary>
        /// Progress status for a walking step; any other value produces a boss fight line.
        /// </summary>
        private readonly int EXPLORING_TYPE_WALK = 1;
        /// <summary>
        /// Scrolling starts once curIndex reaches this, which is the fourth SetItems call.
        /// </summary>
        private readonly int START_MOVE_INDEX = 3;

        List<QuestAutoExploreRewardItem> items = new List<QuestAutoExploreRewardItem>();
        readonly int maxOffset = 190;
        
        private Queue<QuestAutoExploreRewardItem> items_Mover;
        private Action ResetContainerHandler;
        private Func<bool> HaveItem;

        void Awake()
        {
            // Runs after each scroll tween, moving the slot at the front of the ring below the
            // others.
            ResetContainerHandler = new Action(() =>
                {
                    var item = items_Mover.Dequeue();
                    item.transform.localPosition -= new Vector3(0, size * items_test.Length, 0);
                    items_Mover.Enqueue(item);
                });
            HaveItem = new Func<bool>(() => { return list != null && list.Count > 0; });
            // Seeded with the slots in inspector order; the front slot is the next one to wrap.
            items_Mover = new Queue<QuestAutoExploreRewardItem>(items_test);
            // Starts with every slot hidden and curIndex at 0.
            StopShow();
        }

        public void SetContent(EntranceVO vo)
        {
            var rw_index = 0;
            var compensateIndex = -1;
            // The queue is created on first use and appended to, so lines still queued from an
            // earlier call stay ahead of the new ones.
            if (list == null)
            {
                list = new Queue<string>();
            }
            RewardBaseVO reward = null;
            for (int i = 0; i < vo.process.Length; i++)
            {
                // Each process entry is read as: index 0 the status, index 1 a reward index where
                // -1 means no reward, and the last element passed as counter; mustHave is matched
                // to it by the same index.
                if (vo.process[i][1] == compensateIndex)
                {
                    reward = null;
                }
                else
                {
                    reward = vo.rewards[vo.process[i][1]];
                }
                list.Enqueue(CreateString(vo.process[i][rw_index], vo.mustHave[i], reward, vo.process[i][vo.process[i].Length - 1]));
            }
            // Shows the first line at once; the rest follow through SetItems rescheduling itself.
            SetItems();
        }

        public void StopShow()
        {
            if (list != null)
            {
                list.Clear();
            }
            // Cancels any pending SetItems so that no line appears after stopping.
            CancelInvoke("SetItems");
            HideAllItems();
        }

        string CreateString(int status, int[] mustHave, RewardBaseVO reward, int counter)
        {
            // mustHave holds exp, a bonus value and gold at indices 0, 1 and 2; the bonus text is
            // added only when its value is positive.
            int exp_index = 0, vip_index = 1, gold_index = 2;
            
            var text = DataStr.getString("common.exp") + "x" + mustHave[exp_index];
            if (mustHave[vip_index] > 0)
            {
                text += " " + DataStr.getString("vip.enhance.text.bonus", mustHave[vip_index]);
            }
            text +=  " " + DataStr.getString("pve.result.gold") + "x" + mustHave[gold_index];
            
            text += " " + AddRewardText(reward);

            // A walking step wraps the built text with a random place name; any other status
            // discards that text and builds a boss fight line from the reward alone.
            return status == EXPLORING_TYPE_WALK ?
                DataStr.getString("AutomatischDetecteren.Tips.3", QuestAutoExploreRewardManager.PlaceNameGenerator.GetRandomPlaceName(), text)
                : GetBossFightText(reward);
        }

        string AddRewardText(RewardBaseVO reward)
        {
            if (reward != null)
            {
                reward.fixData();
                string name = null;
                if (reward.IsCard)
                {
                    var deckItem = reward.GetCardDeckItemVO();
                    name = deckItem != null ? deckItem.name : null;
                }
                else
                {
                    name = reward.fix_name;
                }
                // Gives name, "x" and count; name stays null for a card reward without a deck
                // item.
                return name + "x" + reward.count;
            }
            return null;
        }

        string GetBossFightText(RewardBaseVO reward)
        {
            string ce_rush = DataStr.getString("ce.rush.bosscards");
            // With a reward, the message includes the reward text; without one, only the boss text
            // is used.
            return reward != null ? DataStr.getString("AutomatischDetecteren.Tips.4", ce_rush, AddRewardText(reward)) : DataStr.getString("AutomatischDetecteren.Tips.5", ce_rush);
        }

        private void SetItems()
        {
            var status = HaveItem();
            // Wraps the slot index by the slot count; e.g. with 4 slots, curIndex 5 writes slot 1.
            var realIndex = curIndex < items_test.Length ? curIndex : curIndex % items_test.Length;
            // An empty queue gives null, which hides the slot.
            var text = status ? list.Dequeue() : null;
            items_test[realIndex].SetContent(text);
            MoveUpContainer();
            curIndex++;
        }

        void HideAllItems()
        {
            for (int i = 0; i < items_test.Length; i++)
            {
                items_test[i].SetContent(null);
            }
            curIndex = 0;
        }

        void MoveUpContainer()
        {
            if (curIndex >= START_MOVE_INDEX)
            {
                var v3 = container.transform.localPosition;
                v3.y += size;
                DoTweenHelper.To(() => { return container.transform.localPosition; }, _v3 =>
                {
                    container.transform.localPosition = _v3;
                }, v3, 0.3f).onComplete = () => { ResetContainerHandler(); };
            }
            // Reschedules only while lines remain, so the feed stops by itself after the last
            // line.
            if (HaveItem())
            {
                // Cancelling first keeps at most one SetItems pending.
                CancelInvoke("SetItems");
                Invoke("SetItems", 2f);
            }
        }

        public class PlaceNameGenerator
        {
            private static readonly string PLACE_NAME_PREFIX = "AutomatischDetecteren.Discover.";
            public static string GetRandomPlaceName()
            {
                // Random.Range with ints excludes max, giving 1 to 30, and the clamp in
                // GetPlaceName keeps any index within that range.
                int min = 1, max = 31;
                return DataStr.getString(GetPlaceName(UnityEngine.Random.Range(min, max)));
            }

            static string GetPlaceName(int index)
            {
                index = Mathf.Clamp(index, 1, 30);
                return PLACE_NAME_PREFIX + index;
            }
        }
    }
}
