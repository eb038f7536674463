/*
 * Starts the hotfix flow by registering the download mediator and then asking a new download
 * proxy, not registered with the facade here, to fetch its config.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

namespace Fenverix.HotFix
{
    public class HotFixDownlaodCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            base.Execute(notification);
            Facade.RegisterMediator(new HotfixDownloadMediator());

            var proxy = new HotfixDownloadProxy();
            proxy.DownloadConfig();
        }
    }
}
