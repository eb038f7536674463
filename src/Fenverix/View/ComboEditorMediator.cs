/*
 * Shows the combos that the squad being edited could trigger. "comboeditor_show" pushes the module
 * and fills the view from the team-editor proxy. On switch-in, a screen mask appears whose tap
 * handler hides the mask and pops the module. A combo click sends that combo's cards to the
 * proxy's ShowCardsDeck. A reset click or a squad index change resends the deck proxy's card list
 * as "update_deck_panel_data". "module_new_deck_editor" runs InitView, and InitFinished then
 * subscribes to the view's events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using Fenverix.Attribute;

namespace Fenverix.View
{
    /// <summary>
    /// 显示当前编辑队伍可能触发的连携
    /// </summary>
    [InitView]
    public class ComboEditorMediator : BaseMediator
    {
        public ComboEditorMediator(object view)
            : base(view)
        {

        }

        #region Methods

        #region override methods

        /// <summary>
        /// This property gets the proxy through ApplicationFacade.Instance, while
        /// GetCurrentTeamCombos and ResetCards use Facade.
        /// </summary>
        Model.TeamEditorProxy teamEditorProxy
        {
            get { return FacadeUtils.RetrieveProxy<Model.TeamEditorProxy>(ApplicationFacade.Instance); }
        }

        public override IList<string> ListNotificationInterests()
        {
            IList<string> result = base.ListNotificationInterests();

            result.Add("comboeditor_show");
            result.Add("comboeditor_reset");

            result.Add("module_new_deck_editor");
            result.Add("squad_editor_index_changed");

            return result;
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            ComboEditorView view = View as ComboEditorView;

            switch (notification.Name)
            {
            case "comboeditor_show":
                SafePush(true);
                ComboItemVO[] combos = GetCurrentTeamCombos();
                view.SetContent(combos);

                break;
                
            case "comboeditor_reset":
                // This notification does nothing; resetting goes through the view's ResetClick
                // instead.
                break;
                
            //初始化combo编辑器模块
            case "module_new_deck_editor":
                InitView();
                break;

            case "squad_editor_index_changed":
                ResetCards();
                break;
            }
        }

        override public void OnModuleSwitchedIn()
        {
            base.OnModuleSwitchedIn();

            MainContainer.TimeoutDelegate d = MaskTapHandler;
            // The same handler is passed when the mask is hidden in MaskTapHandler.
            MainContainer.ShowScreeMaskWhitCounter(this, true, false, 0, 0, d);
        }

        void MaskTapHandler()
        {
            MainContainer.TimeoutDelegate d = MaskTapHandler;
            MainContainer.ShowScreeMaskWhitCounter(this, false, false, 0, 0, d);
            SafePop(false, true);
        }
        
        ComboItemVO[] GetCurrentTeamCombos()
        {
            Model.TeamEditorProxy teamEditorProxy = FacadeUtils.RetrieveProxy<Model.TeamEditorProxy>(Facade);
            //获得当前编辑的队伍的所有可能触发的连携
            var combos = teamEditorProxy.FindSquadAllTeamCombos(teamEditorProxy.GetCurrentSquad());
            return combos;
        }
        
        protected override void InitFinished()
        {
            ComboEditorView v = View as ComboEditorView;
            v.ComboClick += ComboItemClick;
            v.ResetClick += ResetClickHandler;
        }

        void ComboItemClick(object sender, SimpleEventArgs args)
        {
            // The view puts the combo item's data in args, so the data is a ComboItemVO.
            var cards = (args.data as ComboItemVO).cards;
            teamEditorProxy.ShowCardsDeck(cards);
        }

        void ResetClickHandler(object sender, EventArgs eventArgs)
        {
            ResetCards();
        }

        void ResetCards()
        {
            DeckProxy dp = FacadeUtils.RetrieveProxy<DeckProxy>(Facade, "DeckProxy");

            SendNotification("update_deck_panel_data", dp.GetCardInList());
        }
        #endregion
        #endregion
    }
}
