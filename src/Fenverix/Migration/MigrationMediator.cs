/*
 * Drives the migration season screen by reacting to four notifications from the view and
 * MigrationProxy. ENTER is handled twice: a plain ENTER asks the proxy for data, and the proxy's
 * reply handler sends ENTER again with the type "server_response", which pushes the module and
 * fills the view. APPLY and DELETE act on the item the view currently shows, read through
 * view.ItemVO. REFRESH is sent by the proxy after a successful delete and rebuilds that item's
 * detail panel.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

namespace Fenverix.Migration
{
    public class MigrationMediator : ModuleMediator
    {
        public const string NAME = "module_migration";

        //notificationInterests
        public const string ENTER = "migrationmediator_enter";              //界面初始化
        public const string APPLY = "migrationmediator_apply";              //报名（处理跨world报名提示）
        public const string DELETE = "migrationmediator_delete";            //删除自己的已报名信息
        public const string REFRESH = "migrationmediator_refresh";          //刷新数据

        /// <summary>
        /// Cast from the constructor argument; it is null when the object passed in is not a
        /// MigrationSeasonSelectView, and every handler below reads it.
        /// </summary>
        private MigrationSeasonSelectView view;

        public MigrationMediator(object view) : base(NAME, view)
        {
            this.view = view as MigrationSeasonSelectView;
        }

        private MigrationProxy proxy
        {
            // Looked up on each use rather than cached, by the same NAME that MigrationProxy
            // passes to its base constructor.
            get { return Facade.RetrieveProxy(NAME) as MigrationProxy; }
        }

        public override string GetModuleName()
        {
            return NAME;
        }

        public override IList<string> ListNotificationInterests()
        {
            IList<string> notificationInterests = base.ListNotificationInterests();
            notificationInterests.Add(ENTER);
            notificationInterests.Add(APPLY);
            notificationInterests.Add(DELETE);
            notificationInterests.Add(REFRESH);
            return notificationInterests;
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case ENTER:
                    // The else branch starts the round trip: GetMigrationInfo posts, and
                    // MigrationInfoHandler stores the reply and sends ENTER back with the response
                    // type.
                    if (NotificationType.IsServerResponse(notification))
                    {
                        Push(false);
                        view.SetContent(notification.Body as MigrationVO);
                    }
                    else
                    {
                        proxy.GetMigrationInfo();
                    }
                    break;
                case APPLY:
                    // Blocks a second application. Either this item already has a positive applied
                    // value, or the proxy finds another applied item that differs from it in both
                    // type and target. In both cases only the confirmation is shown and nothing is
                    // posted.
                    if (CurrentItem.AlreadyApplied() || AppliedInOtherWorld())
                    {
                        ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO("error.10944"));
                    }
                    else
                    {
                        switch (CurrentItem.type)
                        {
                            // TYPE_S items go through card selection first; the view's
                            // SelectedCards handler then calls MigrationApply with the picked card
                            // ids. Other types apply at once with a null list, so no saveList
                            // parameter is posted.
                            case MigrationItemVO.TYPE_S:
                                view.CardSelecte();
                                break;
                            default:
                                proxy.MigrationApply(GetTargetWorldId(), null);
                                break;
                        }
                    }
                    break;
                case DELETE:
                    proxy.DeleteMigration(GetTargetWorldId());
                    break;
                case REFRESH:
                    // Passes the item's int type, so the int overload of ShowDetailView runs; it
                    // finds the item again in the proxy data and recomputes the applied-elsewhere
                    // flag now that the delete has reset applied to 0.
                    view.ShowDetailView(view.ItemVO.type);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This and CurrentItem assume ShowDetailView has already picked an item; before that,
        /// ItemVO is null.
        /// </summary>
        private Int32 GetTargetWorldId()
        {
            return view.ItemVO.target;
        }

        private MigrationItemVO CurrentItem
        {
            get { return view.ItemVO; }
        }

        private Boolean AppliedInOtherWorld()
        {
            return proxy.AppliedInOtherWorld(CurrentItem);
        }

        public override void OnModuleSwitchedIn()
        {
            // After the base switch-in, shows this module's side toolbar and background, then
            // leaves only the close button visible, with apply and delete hidden.
            base.OnModuleSwitchedIn();
            SendNotification("showSideToolBar", NAME);
            MainContainer.SetOTABackground("Migration_BG",true);

            // hide apply btn on top
            ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "option_apply");
            ApplicationFacade.Instance.SendNotification("showSideToolBarByTag", "option_close");
            // default delete btn hide
            ApplicationFacade.Instance.SendNotification("hideSideToolBarByTag", "option_delete");
        }
    }
}
