/*
 * Shows the migration screen as three exclusive panels: season selection, one season's detail, and
 * a card picker. Season data is always read from MigrationProxy.MigrationVO. Choosing a season
 * stores the matching item in ItemVO, which MigrationMediator reads for apply and delete. The card
 * picker's SelectedCards event sends the picked ids straight to MigrationApply for the current
 * item's target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenverix.Migration
{
    public class MigrationSeasonSelectView : MonoBehaviour
    {
        public ServerMigrationVie_New detailView;

        public GameObject go_SelectView;

        public MulitCardSelectView cardView;

        private MigrationVO data
        {
            get
            {
                return Proxy.MigrationVO;
            }
        }

        /// <summary>
        /// Set only by ShowDetailView(int) when a matching item exists; it keeps its previous value
        /// when none does.
        /// </summary>
        public MigrationItemVO ItemVO { get; private set; }
        
        private MigrationProxy Proxy
        {
            get
            {
                return ApplicationFacade.Instance.RetrieveProxy(MigrationMediator.NAME) as MigrationProxy;
            }
        }

        private void Start()
        {
            // Subscribed once in Start; the handler reads ItemVO when the cards are picked, not
            // when it is subscribed.
            cardView.SelectedCards += cardsId =>
            {
                Proxy.MigrationApply(ItemVO.target, cardsId);
            };
        }

        public void SetContent(MigrationVO migrationVO)
        {
            // Resets to the selection panel; the season data is read later through the proxy
            // rather than from the argument.
            ShowDetailView(false);
        }
        
        private void OnSeasonX_Click()
        {
            ShowDetailView(MigrationItemVO.TYPE_X);
        }

        private void OnSeasonS_Click()
        {
            ShowDetailView(MigrationItemVO.TYPE_S);
        }

        public void ShowDetailView(Int32 _type)
        {
            MigrationItemVO itemVo = FindMigrationItemVO(_type);
            // Computed before the null check; the proxy returns false for a null item.
            Boolean appliedInOtherWorld = Proxy.AppliedInOtherWorld(itemVo);
            if (itemVo != null)
            {
                ItemVO = itemVo;
                ShowDetailView();
                detailView.SetContent(itemVo, appliedInOtherWorld);
            }
            else
            {
                // When no target has the requested type, ItemVO and the panels are left unchanged
                // and only the confirmation is shown.
                ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("error.10140 "));
            }
        }

        /// <summary>
        /// Returns the first target whose type matches, or null when there is no data yet or no
        /// match.
        /// </summary>
        private MigrationItemVO FindMigrationItemVO(Int32 _targetType)
        {
            if (data != null)
                for (var i = 0; i < data.targets.Length; i++)
                {
                    if (data.targets[i].type == _targetType)
                    {
                        return data.targets[i];
                    }
                }
            return null;
        }
        private void OnCloseClick()
        {
            ShowDetailView(false);
        }

        private void OnApplyClick()
        {
            ShowCardSelectView();

            DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
            List<DeckItemVO> list = new List<DeckItemVO>(data.cards);
            cardView.setCardList(list);

        }

        public void CardSelecte()
        {
            ShowCardSelectView();


            DeckProxy deckProxy = ApplicationFacade.Instance.RetrieveProxy("DeckProxy") as DeckProxy;
            List<DeckItemVO> list = new List<DeckItemVO>(data.cards);
            // Unlike OnApplyClick, passes the item's selectLimit along with the card list.
            cardView.SetContent(list, ItemVO.selectLimit);

            // hide apply btn on top card select view
            ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "option_apply");
            ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", "option_close");
        }




        /// <summary>
        /// This is the bool overload: calls with true or false land here, while calls with an int
        /// go to the lookup overload above. It always hides the card picker and clears its data.
        /// </summary>
        private void ShowDetailView(Boolean showDetailView = true)
        {
            detailView.gameObject.SetActive(showDetailView);
            go_SelectView.SetActive(!showDetailView);
            cardView.gameObject.SetActive(false);
            cardView.ResetData();
        }

        /// <summary>
        /// Shows only the card picker; the caller fills its data afterward.
        /// </summary>
        private void ShowCardSelectView()
        {
            detailView.gameObject.SetActive(false);
            go_SelectView.SetActive(false);
            cardView.gameObject.SetActive(true);
        }
    }
}
