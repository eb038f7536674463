/*
 * Drives one row of selectable items and, optionally, a slot container they fly into. Clicking an
 * item reports its index through OnClanSelected at once. When slots are set, the click also tweens
 * the item along a path to the container's next slot while touch is disabled. When the flight
 * ends, it fills the slot, clears the flag and runs OnAnimationFinished once. SetContent and
 * SetSlotContent calls made during a flight are queued on OnAnimationFinished and replayed in
 * order when it ends.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RA_SelectController : MonoBehaviour
    {
        [SerializeField]
        GameObject[] clans;

        [SerializeField]
        GameObject[] btn_detail;

        [SerializeField]
        BaseMulitContainer slots;

        /// <summary>
        /// Filled in Awake with each item's IContentById component, or null where an item has none.
        /// </summary>
        IContentById[] clansContent;

        public GameObject[] Clans
        {
            get { return clans; }
        }

        public BaseMulitContainer Slots
        {
            get { return slots; }
        }

        public Action<int> OnClanSelected;

        public Action OnAnimationFinished;

        public Action<int> OnDetailSelected;


        /// <summary>
        /// Y offset of the flight path's middle point.
        /// </summary>
        public float center = 0.05f;

        public bool InAnmation
        {
            get;
            private set;
        }

        /// <summary>
        /// Length in seconds of both the path tween and the scale tween.
        /// </summary>
        public float MoveDuration = 1;

        /// <summary>
        /// Scale an item reaches at the end of its flight.
        /// </summary>
        public Vector3 ScaleTween = Vector3.one;

        /// <summary>
        /// Ids last passed to SetContent, indexed like clans. The end of a flight reads from this
        /// array.
        /// </summary>
        int[] itemIds
        {
            get;
            set;
        }

        void Awake()
        {
            InAnmation = false;
            RegisterClickHandler();
            clansContent = new IContentById[clans.Length];
            for (int i = 0; i < clans.Length; i++)
            {
                clansContent[i] = (clans[i].GetComponent(typeof(IContentById)) as IContentById);
            }
            for (int i = 0; i < btn_detail.Length; i++)
            {
                int _idx = i;
                UIEventListener.Get(btn_detail[i]).onClick =
                    _go =>
                    {
                        if (OnDetailSelected != null)
                            OnDetailSelected(_idx);
                    };
            }
        }

        void RegisterClickHandler()
        {
            for (int i = 0; i < clans.Length; i++)
            {
                int _idx = i;
                // Read once, during Awake, from the container's CurIndex (0 when there are no
                // slots). The completion check below compares against this stored value.
                int _targetIndex = 0;
                if (slots != null)
                {
                    _targetIndex = slots.CurIndex;
                }
                UIEventListener.Get(clans[i]).onClick =
                    delegate(GameObject sender)
                    {
                        // Clicks during an animation, or when there is no selection handler, are
                        // ignored entirely.
                        if (!InAnmation && OnClanSelected != null)
                        {
                            if (slots != null)
                            {
                                SetAnimationFlag(true);
                                Vector3 _oriPos = sender.transform.position;

                                Vector3 _targetPos = (slots.GetNextItem() as GameObject).transform.position;
                                // This is the zero vector, so the middle point is (0, center, -1)
                                // in world space, not a point between start and target.
                                Vector3 _midPos = _oriPos - _oriPos;
                                _midPos.y += center;
                                // All three points share z -1.
                                Vector3[] way = new Vector3[]
                                {
                                    _oriPos.SetZ(-1),
                                    _midPos.SetZ(-1),
                                    _targetPos.SetZ(-1)
                                };
                                // The path and scale tweens run in parallel over MoveDuration.
                                DOTween.Sequence()
                                       .Append(sender.transform.DOPath(way, MoveDuration, PathType.CatmullRom,
                                           PathMode.Full3D))
                                       .Join(sender.transform.DOScale(ScaleTween, MoveDuration))
                                       .OnComplete(new TweenCallback(
                                           () =>
                                           {
                                               sender.transform.position = _oriPos;
                                               // The item goes back to its start position but
                                               // shrunk to zero. It stays invisible until
                                               // SetContent scales it back in.
                                               sender.transform.localScale = Vector3.zero;
                                               if (_targetIndex == slots.CurIndex)
                                               {
                                                   // The slot receives the clicked item's id; for
                                                   // example, clicking item 2 with itemIds {5,8,9} sets
                                                   // 9.
                                                   slots.GetComponentExtension<IContentById>().SetContent(itemIds[_idx]);
                                               }
                                               SetAnimationFlag(false);
                                               if (OnAnimationFinished != null)
                                               {
                                                   OnAnimationFinished();
                                                   // Cleared after running, so queued calls fire only
                                                   // once.
                                                   OnAnimationFinished = null;
                                               }
                                           }));
                            }
                            // Fires right after the tween starts, before the flight ends.
                            OnClanSelected(_idx);
                        }
                    };
            }
        }

        public void SetSlotContent(int[] _itemsId)
        {
            if (InAnmation)
            {
                // Queues a retry. If SetContent was queued earlier, it runs first.
                OnAnimationFinished += () => SetSlotContent(_itemsId);
                return;
            }
            // Clears the flag again, which also re-enables touch.
            SetAnimationFlag(false);
            IMulitContentById itemContet = slots.gameObject.GetComponentExtension<IMulitContentById>();
            itemContet.SetContent(_itemsId, 0);
        }

        void SetAnimationFlag(bool inAnim)
        {
            InAnmation = inAnim;
            // The touch lock follows the flag, so every path that ends an animation has to clear
            // it.
            MainContainer.DisableTouch(inAnim);
        }

        public void SetContent(int[] itemIds)
        {
            if (InAnmation)
            {
                OnAnimationFinished += () => SetContent(itemIds);
                return;
            }
            IContentById item = null;

            this.itemIds = itemIds;
            for (int i = 0; i < clans.Length; i++)
            {
                clans[i].gameObject.SetActive(true);
                item = clans[i].GetComponentExtension<IContentById>();
                if (item != null)
                {
                    // itemIds needs at least as many entries as clans, or this index throws.
                    item.SetContent(itemIds[i]);
                }
            }
            ItemShowInAnimation();
        }

        public void HideItem()
        {
            for (int i = 0; i < clans.Length; i++)
            {
                clans[i].gameObject.SetActive(false);
            }
        }

        void ItemShowInAnimation()
        {
            foreach (var item in clans)
            {
                item.transform.localScale = Vector3.zero;
                // Items grow from zero to full size over 0.3 seconds.
                item.transform.DOScale(Vector3.one, 0.3f);
            }
        }
    }
}
