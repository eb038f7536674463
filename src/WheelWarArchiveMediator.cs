/*
 * PureMVC mediator for the wheel war archive module. The base class handles each notification
 * first. The module notification pushes the module, keeps its WheelWarArchivesVO body and passes
 * it to the view. The saved notification redraws the page already shown.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class WheelWarArchiveMediator : GameModuleMediator
{
    public new const string NAME = "WheelWarArchiveMediator";
    public WheelWarArchiveView mInnerView;
    public WheelWarArchivesVO mInnerData;

    public WheelWarArchiveMediator(WheelWarArchiveView view) : base(NAME, view)
    {
        this.mInnerView = view;
    }

    public override string GetModuleName()
    {
        return "module_wheel_war_archive";
    }

    public override IList<string> ListNotificationInterests()
    {
        var result = base.ListNotificationInterests();
        result.Add("module_wheel_war_archive");
        result.Add("module_wheel_war_archive_saved");
        return result;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_wheel_war_archive":
                {
                    // The module is pushed before the view is filled. A body of another type
                    // becomes null through the as cast.
                    this.Push(true);
                    this.mInnerData = notification.Body as WheelWarArchivesVO;
                    this.mInnerView.SetContent(this.mInnerData);
                    break;
                }
            case "module_wheel_war_archive_saved":
                {
                    this.mInnerView.UpdateContent();
                    break;
                }
        }
    }
}
