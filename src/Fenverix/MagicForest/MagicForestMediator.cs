/*
 * Drives the magic forest entrance. It shows a transition, builds the view and asks
 * MagicForestProxy to enter. On the server reply it either hands off to the exploration mediator,
 * when an exploration is running, or shows MagicForestEntranceView. It also forwards the chosen
 * forest to the proxy, opens deck management and routes the deck's save event back as a party
 * save. Registering this mediator also registers the battle and exploration mediators with their
 * prefabs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace Fenverix.MagicForest
{
    /// <summary>
    /// 精灵森林入口中介
    /// </summary>
    [Fenverix.Attribute.InitView]
    public class MagicForestMediator : BaseMediator
    {
        public MagicForestMediator(object view)
            : base(view)
        {
        }
        #region properties
        private MagicForestEntranceView entranceView
        {
            get { return View as MagicForestEntranceView; }
        }
        #endregion

        public override IList<string> ListNotificationInterests()
        {
            var _baseInterest = base.ListNotificationInterests();
            // This mediator's own names come first, followed by the base mediator's interests.
            var interests = new List<string>()
            {
                "magicforest_enter",
                "magicforest_enter_forest",
                "magicforest_edit_party"
            };
            interests.AddRange(_baseInterest);
            return interests;
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            var _magicForestProxy = FacadeUtils.RetrieveProxy<MagicForestProxy>(Facade);
            switch (notification.Name)
            {
                case "magicforest_enter":
                    {
                        if (NotificationType.IsServerResponse(notification))
                        {

                            // The transition is hidden only after a delay, while the view is
                            // pushed and filled at once.
                            FPSDisplay.SetTimeout(1000, () =>
                            {
                                // server response
                                MainContainer.ShowTransition(false);
                            });

                            SafePush(false);
                            EntranceDataHandler(notification.Body as MagicForestEntranceVO);
                        }
                        else
                        {
                            // request
                            MainContainer.ShowTransition(true);
                            // After a short delay the view is built and the enter request is sent;
                            // the reply returns under this same name as a server response.
                            FPSDisplay.SetTimeout(100, () =>
                            {
                                InitView();
                                _magicForestProxy.ReqEnter();
                            });
                        }
                    }
                    break;
                case "magicforest_edit_party":
                    // 通知编辑
                    SendNotification("sideBarClick", "module_deck_manager");
                    // Replaces any existing SaveDeckEvent handler, so the next deck save is turned
                    // into a party save for the forest.
                    DeckProxy deckProxy = Facade.RetrieveProxy("DeckProxy") as DeckProxy;
                    // 绑定回调函数
                    deckProxy.SaveDeckEvent = PartySaveHandler;
                    break;
                case "magicforest_enter_forest":
                    // Uses the index the entrance view last received from its ring selector.
                    _magicForestProxy.ReqEnterTheForest(entranceView.CurrentSelectForestType);
                    break;
            }
        }

        private void SaveDeckHandler(object sender, EventArgs args)
        {
            var _args = args as SimpleEventArgs;
            Facade.RetrieveProxy<MagicForestProxy>().ReqSaveParty(_args.data.ToString());
        }

        private void EntranceDataHandler(MagicForestEntranceVO _data)
        {
            var entranceView = View as MagicForestEntranceView;
            // A running exploration skips the entrance screen and sends the player's forest info
            // to MagicForestExploreMediator instead.
            if (_data.IsInExploring)
            {
                // 在探索
                SendNotification("magicforest_explore_enter", _data.CurrenForestPlayerInfo);
            }
            else
            {
                entranceView.gameObject.SetActive(true);
                entranceView.SetContent(_data);
                MainContainer.SetBackground("Temp/MagicForest/bg_forest_entrance");
                SendNotification("showSideToolBar", "module_magicForest");
            }
        }

        private void PartySaveHandler(object sender, EventArgs _args)
        {
            var param = _args as SimpleEventArgs;
            // Arguments that are not SimpleEventArgs are ignored; otherwise their data is sent as
            // text.
            if(param == null){
                return;
            }
            FacadeUtils.RetrieveProxy<MagicForestProxy>(Facade).ReqSaveParty(param.data.ToString());
        }

        public override void OnRegister()
        {
            base.OnRegister();
            Facade.RegisterMediator(new MagicForestBattleMediator(PrefabHelper.GetPrefab("Prefabs/MagicForest/MagicForestBattleView")));
            Facade.RegisterMediator(new MagicForestExploreMediator(PrefabHelper.GetPrefab("Prefabs/MagicForest/MagicForestExploreView")));
        }
    }
}
