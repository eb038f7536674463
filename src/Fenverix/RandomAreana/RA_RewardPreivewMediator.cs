/*
 * Mediator for the arena reward preview window. When the rewards-preview-enter notification
 * arrives, it pushes the module and gives the notification body to the view as an RA_RewardsVO
 * array. A close event from the view pops the module and then releases the view.
 */
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Interfaces;
using UnityEngine;

namespace Fenverix.RandomAreana
{
    public class RA_RewardPreivewMediator : DynamicModuleMediator<RA_RewardPreviewView>
    {
        protected override string ViewPrefabPath
        {
            get { return "Prefabs/RandomArena/RandomArenaRewardView"; }
        }

        protected override string ModuleMenu
        {
            get { return string.Empty; }
        }

        public override string GetModuleName()
        {
            // Name key under which this mediator identifies its module.
            return "moudle_random_arena_rewards_preview";
        }


        public override IList<string> ListNotificationInterests()
        {
            var list = base.ListNotificationInterests();
            list.Add(NotificationName.random_arena_rewards_preview_enter);
            return list;
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
            switch (notification.Name)
            {
                case NotificationName.random_arena_rewards_preview_enter:
                    this.Push(true, false);
                    // A body of any other type becomes null through the as-cast.
                    this.View.SetContent(notification.Body as RA_RewardsVO[]);
                    break;
                default:
                    break;
            }
        }

        protected override void HanlderViewEvent(string msgName, object args)
        {
            switch (msgName)
            {
                case NotificationName.constants_close:
                    // The module is popped before its view is released.
                    SafePop(true);
                    this.ReleaseView();
                    break;
                default:
                    break;
            }
        }
    }
}
