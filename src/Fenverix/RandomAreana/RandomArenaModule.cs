/*
 * Main view of the random arena. Awake finds the main view and three RA_SelectController children
 * by name, and wires their selection and detail callbacks to Sender messages or local detail
 * panels. SetContent takes the server status and shows either the enroll panel or one selector,
 * filled with ids. The getter delegates it sets map a clicked index back to a clan key, combo id
 * or card id, so detail clicks depend on a prior SetContent for that step.
 */
using System;
using Fenverix.HeroAbility;
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RandomArenaModule : MonoBehaviour, IMediatorSender
    {
        /// <summary>
        /// Values match the status numbers passed to SetContent(int): 0 is enroll, 1 and 2 are
        /// clan, 3 is combo, 4 is card.
        /// </summary>
        public enum SelectorType
        {
            /// <summary>
            /// 报名
            /// </summary>
            Enroll = 0,

            /// <summary>
            /// 选择战队
            /// </summary>
            Clan,

            /// <summary>
            /// 选择战队第二次
            /// </summary>
            Clan_2,

            /// <summary>
            /// 选择队伍
            /// </summary>
            Combo,

            /// <summary>
            /// 选择卡牌
            /// </summary>
            Card
        }

        [SerializeField]
        private RandomArenaEnrollView m_enrollView;
        RA_SelectController clansSelector;
        RA_SelectController comboSelector;
        RA_SelectController cardSelector;

        GameObject go_MainView;

        public event Action<string, object> Sender;
        ComboDescView comboDescView;

        /// <summary>
        /// Maps an index to the text key for the clan detail dialog.
        /// </summary>
        public Func<int, string> ClanDetailGetter;
        public Func<int, int> CardDetailGetter;

        public Func<int, int> ComboDetailGetter;
        /// <summary>
        /// Maps an index to an id in the combo selector's slot array, for slot clicks.
        /// </summary>
        public Func<int, int> SlotComboDetailGetter;

        void Awake()
        {
            // Child names are fixed; a missing child makes this lookup throw.
            go_MainView = transform.Find("MainView").gameObject;
            clansSelector = go_MainView.transform.Find("ClanSelector").GetComponent<RA_SelectController>();
            comboSelector = go_MainView.transform.Find("ComboSelector").GetComponent<RA_SelectController>();
            cardSelector = go_MainView.transform.Find("CardSelector").GetComponent<RA_SelectController>();

            // Clan picks go straight to Sender, with no null check.
            InitSelectorController(clansSelector, _idx => { Sender(NotificationName.random_arena_clan_sleceted, _idx); }, ShowClanDetail);


            InitSelectorController(comboSelector, CombosSelectedHandler, _idx =>
            {
                ShowComboDetail(_idx, ComboDetailGetter);
            });

            InitSelectorController(cardSelector, CardsSelectedHandler, ShowCardDetail);

            // Slot clicks use the slot getter, so they resolve slot ids, not candidate ids.
            comboSelector.Slots.OnSlotItemClick = _idx => { ShowComboDetail(_idx, SlotComboDetailGetter); };




            m_enrollView.ViewClosed += OnCloseClick;
            m_enrollView.EnrollWhitGems += EnrollWithGem;
            m_enrollView.EnrollWhitItem += EnrollWithItem;
        }


        public void SetContent(EntranceStatusVO _vo)
        {
            if (_vo == null)
            {
                // With no data, falls back to the enroll panel with null data.
                SetContent(0);
            }
            else
            {
                SetContent(_vo.status, _vo);
            }
        }

        public void SetContent(int _selectorType, EntranceStatusVO _data = null)
        {
            // A value outside the enum still casts without error.
            SelectorType type = (SelectorType) _selectorType;
            SetSelectorActive(type);
            // Both clan rounds share the clan view and read options. Combo and card read
            // candidates and selected, so data has to be non-null for these types.
            if (type == SelectorType.Clan || type == SelectorType.Clan_2)
            {
                SetClanView(_data.options);
            }
            else if (type == SelectorType.Combo)
            {
                SetComboView(_data.candidates, _data.selected);
            }
            else if (type == SelectorType.Card)
            {
                SetCardView(_data.candidates, _data.selected);
            }
            else
            {
                // Every other value lands here. SetSelectorActive shows the enroll panel only for
                // exactly 0.
                SetEnrollView(_data);
            }
        }

        void SetEnrollView(EntranceStatusVO _data)
        {
            m_enrollView.SetContent(_data);
        }

        public void SetClanView(optionsVO[] clans)
        {
            // The key is "ChooseClan.Tips." plus the option id; for example, id 12 gives
            // "ChooseClan.Tips.12".
            ClanDetailGetter = _idx => { return "ChooseClan.Tips." + clans[_idx].id; };
            int[] ids = Array.ConvertAll(clans, (_tmp) => { return _tmp.id; });
            clansSelector.SetContent(ids);
        }

        public void SetComboView(int[] combos, int[] slots)
        {
            // The getters capture these arrays, so details keep pointing at them until the next
            // call.
            SlotComboDetailGetter = _idx => { return slots[_idx]; };

            ComboDetailGetter = _idx => { return combos[_idx]; };

            comboSelector.SetContent(combos);
            // Candidates are set before slots. If a flight is running, both are queued in that
            // order.
            comboSelector.SetSlotContent(slots);
        }

        public void SetCardView(int[] card, int[] slots)
        {
            CardDetailGetter = _idx => { return card[_idx]; };

            cardSelector.SetContent(card);
            cardSelector.SetSlotContent(slots);
        }

        void InitSelectorController(RA_SelectController _SelectController, Action<int> SelectedHandler,
            Action<int> DetailHandler)
        {
            // The selector's OnClanSelected field serves as the selection callback for all three
            // selectors.
            _SelectController.OnClanSelected += SelectedHandler;
            _SelectController.OnDetailSelected += DetailHandler;
        }

        void SetSelectorActive(SelectorType _selectorType)
        {
            // Exactly one of the enroll panel and the main view is active.
            m_enrollView.gameObject.SetActive(_selectorType == SelectorType.Enroll);
            go_MainView.SetActive(_selectorType != SelectorType.Enroll);
            clansSelector.gameObject.SetActive(_selectorType == SelectorType.Clan ||
                                               _selectorType == SelectorType.Clan_2);
            comboSelector.gameObject.SetActive(_selectorType == SelectorType.Combo);
            cardSelector.gameObject.SetActive(_selectorType == SelectorType.Card);
        }

        void CardsSelectedHandler(int clickIndx)
        {
            if (Sender != null)
            {
                Sender(NotificationName.random_arena_cards_sleceted, clickIndx);
            }
        }

        void CombosSelectedHandler(int clickIndx)
        {
            Sender(NotificationName.random_arena_combo_sleceted, clickIndx);
        }

        void EnrollWithItem()
        {
            // 0 marks enrolling with an item; EnrollWithGem sends 1.
            Sender(NotificationName.random_arena_enroll, 0);
        }

        void EnrollWithGem()
        {
            Sender(NotificationName.random_arena_enroll, 1);
        }

        void ShowClanDetail(int _idx)
        {
            // With no getter or an empty key, no dialog opens.
            string txtKey = ClanDetailGetter != null ? ClanDetailGetter(_idx) : null;
            if (!string.IsNullOrEmpty(txtKey))
                txtKey.GetConfirmationVO(null, 1).ShowConfimView();
        }

        void ShowComboDetail(int _idx, Func<int, int> getter)
        {
            if (comboDescView == null)
            {
                // Found under ComboSelector on first use and reused afterwards.
                comboDescView = comboSelector.transform.Find("ComboDesc").GetComponent<ComboDescView>();
            }

            int _cid = getter != null ? getter(_idx) : 0;
            // An id of 0, which is also the result when no getter is set, hides the panel. The
            // panel still receives that id.
            comboDescView.gameObject.SetActive(_cid != 0);
            comboDescView.SetContent(_cid);
        }

        void CloseComboDetail()
        {
            if (comboDescView == null)
            {
                comboDescView = comboSelector.transform.Find("ComboDesc").GetComponent<ComboDescView>();
            }
            comboDescView.gameObject.SetActive(false);
        }

        void ShowCardDetail(int _idx)
        {
            // CardDetailGetter has to be set, which SetCardView does.
            int _cid = CardDetailGetter(_idx);
            var deckitemValue = GDSProxy.Instance.gds_GetDeckItemVO(_cid);
            // The mediator forwards this message to the card browser.
            Sender(NotificationName.showCardBrowser, deckitemValue);
        }

        void OnCloseClick()
        {
            Sender(NotificationName.constants_close, null);
        }

        void OnRewardsPreviewClick()
        {
            Sender(NotificationName.show_rewards_preview, null);
        }
    }
} // namespace Fenverix.RandomAreana
