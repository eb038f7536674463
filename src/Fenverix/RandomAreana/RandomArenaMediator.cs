/*
 * Mediator for the random arena module. Entering first asks the proxy to enter; the server reply
 * comes back under the same notification and is routed by status. Status 5 opens the deck editor,
 * and any other status fills the module view and pushes it. View events become proxy requests:
 * clan, combo and card picks carry an int index, enrolling goes through a confirmation dialog, and
 * closing pops the module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RandomArenaMediator : DynamicModuleMediator<RandomArenaModule>
    {
        public RandomArenaMediator()
        {
            // The reward preview mediator is registered as soon as this mediator is constructed.
            Facade.RegisterMediator(new RA_RewardPreivewMediator());
        }

        protected override string ViewPrefabPath
        {
            get { return "Prefabs/RandomArena/RandomArenaModule"; }
        }

        protected override string ModuleMenu
        {
            get { return NotificationName.module_random_arena; }
        }

        RandomArenaProxy Proxy
        {
            get
            {
                // Fetched from the facade on each access, keyed by the module name.
                var _proxy = Facade.RetrieveProxy(GetModuleName()) as RandomArenaProxy;
                return _proxy;
            }
        }

        public override string GetModuleName()
        {
            return NotificationName.module_random_arena;
        }

        public override IList<string> ListNotificationInterests()
        {
            var list = base.ListNotificationInterests();
            list.Add(NotificationName.enter_module_random_arena);
            list.Add(NotificationName.random_arena_clan_sleceted);
            list.Add(NotificationName.random_arena_combo_sleceted);
            list.Add(NotificationName.random_arena_cards_sleceted);
            list.Add(NotificationName.random_arena_editor_deck);
            list.Add(NotificationName.random_arena_cancel);
            list.Add(NotificationName.constants_get_help);

            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case NotificationName.enter_module_random_arena:
                    // The same notification name carries both the request and the server's answer;
                    // NotificationType tells them apart.
                    if (NotificationType.IsServerResponse(notification))
                        EntranceVoHanlder(notification.Body as EntranceStatusVO);
                    else
                        Proxy.Enter();
                    break;
                case NotificationName.random_arena_editor_deck:
                    Proxy.GetCards();
                    break;
                case NotificationName.random_arena_cancel:
                    Proxy.ReqGiveUp();
                    break;
                case NotificationName.constants_get_help:
                    if (isActive)
                    {
                        // Help is opened only while this module is active.
                        SendNotification(NotificationName.module_feature_help, HelpPages.HELP_TYPE.RandomArena);
                    }
                    break;
            }
        }

        protected override void HanlderViewEvent(string msgName, object args)
        {
            switch (msgName)
            {
                case NotificationName.random_arena_clan_sleceted:
                    // args is unboxed as int, so the view has to send an int index.
                    Proxy.ClanSelect((int) args);
                    break;
                case NotificationName.random_arena_combo_sleceted:
                    Proxy.ComboSelect((int) args);
                    break;
                case NotificationName.random_arena_cards_sleceted:
                    Proxy.CardSelcet((int) args);
                    break;
                case NotificationName.random_arena_enroll:
                    ("RandomArena.Tips.1")
                        .GetConfirmationVO(null, 3)
                        .SetConfrimCallBack(_yes =>
                        {
                            if (_yes)
                                Proxy.Enroll((int) args);
                        })
                        .ShowConfimView();
                    break;
                case NotificationName.showCardBrowser:
                    // Forwards a card detail request. An args value that is not a DeckItemVO
                    // becomes null.
                    SendNotification(NotificationName.showCardBrowser, args as DeckItemVO);
                    break;
                case NotificationName.constants_close:
                    SafePop(true);
                    break;
                case NotificationName.show_rewards_preview:
                    Proxy.ReqGetRewards();
                    break;
            }
        }

        public override void OnModuleSwitchedIn()
        {
            base.OnModuleSwitchedIn();
            MainContainer.SetBackground("Tournament/bg_random_arena");
        }

        void EntranceVoHanlder(EntranceStatusVO _vo)
        {
            bool _push = true;
            switch (_vo.status)
            {
                case 5:
                    var deckPro = Facade.RetrieveProxy(NotificationName.DeckProxy) as DeckProxy;
                    // Sets up the deck proxy for this mode before the editor opens: a squad index
                    // limit of 2 and three unlocked entries.
                    DeckProxy.maxSquadIndex = 2;
                    deckPro.SetDeckAndCards(new GetCardsVO() {cards = _vo.cards, deck = _vo.deck, unlocked = new[] {1, 1, 1}});
                    SendNotification(NotificationName.module_new_deck_editor,
                        new DeckEditVO(DeckEditMode.RandomArena, 0));
                    // The editor takes over here, so there is no push and no sidebar change.
                    _push = false;
                    break;
                default:
                    this.View.SetContent(_vo);
                    break;
            }

            if (_push)
            {
                Push(false, false);
                // Passes true for status 0 or any status above 2 (for example 0, 3 or 4), and
                // false for 1 and 2.
                HideSidebar(_vo.status > 2 || _vo.status == 0,
                    new HideSideBarParam() {bNow = true, bHideBuyMore = true});
            }
        }

        public override void OnModulePopup()
        {
            base.OnModulePopup();
            // The view is released whenever the module is popped.
            this.ReleaseView();
        }

        public override void OnModuleReturned(string lastModule)
        {
            base.OnModuleReturned(lastModule);
            var _status = Proxy.Data as EntranceStatusVO;
            // When the module is returned to with a stored status of 5 or more, it pops itself. A
            // missing status or one below 5 keeps it on screen.
            if (_status != null && _status.status >= 5)
            {
                Pop(true);
            }
        }
    }
}
