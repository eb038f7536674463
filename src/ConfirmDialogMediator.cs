/*
 * Drives the shared confirmation dialog through PureMVC notifications. A show notice stores the
 * ConfirmationVO, shows the view and its mask, and fills the view; a hide notice closes it. OK and
 * Cancel clicks on the view close the dialog and then run the callbacks held in the stored data.
 * Callbacks can also be added later to whichever data is stored at that moment.
 */
using PureMVC.Patterns;
using System.Collections.Generic;
using PureMVC.Interfaces;
using Fabric;
using System;


public class ConfirmDialogMediator : Mediator
{
    public const string NAME = "ConfirmDialogMediator";
    private ConfirmationVO data;

    public ConfirmDialogMediator(ConfirmDialogView view) : base(NAME, view)
    {
        view.okHandler += ClickOK;
        view.cancelHandler += ClickCancel;
    }

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("showConfirmation");
        list.Add("hideConfirmation");
        list.Add("listener_confirmation");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "showConfirmation":
                // The stored data is replaced on each show, so later clicks and added listeners
                // act on the latest request.
                data = notification.Body as ConfirmationVO;
                _PushSelf();
                confirmDialogView.SetContent(data);
                break;
            case "hideConfirmation":
                _PopSelf();
                break;
            case "listener_confirmation":
                ConfirmationVO.ConfirmCallback cb = null;
                cb = notification.Body as ConfirmationVO.ConfirmCallback;
                // A listener sent before any dialog was shown is dropped.
                if (cb != null && data != null)
                {
                    data.confirmCallBack += cb;
                }
                break;
        }
    }



    public ConfirmDialogView confirmDialogView
    {
        get { return base.ViewComponent as ConfirmDialogView; }
    }

    #region handle view event
    void _PopSelf()
    {
        //hide 
        SendNotification("notification_apply_offertool_from_single_view", true); //全局用OfferToll的隐藏;
        // Dereferences data, so a hide needs an earlier show to have stored one.
        if (!data.IngoreMask)
        {
            MainContainer.ShowScreenMask(false);
        }
        //hide popup dialog
        confirmDialogView.gameObject.SetActive(false);
    }

    void _PushSelf()
    {
        SendNotification("notification_apply_offertool_from_single_view", false);//全局用OfferToll的隐藏
        if (!data.IngoreMask)
        {
            MainContainer.ShowScreenMask(true);
        }
        confirmDialogView.gameObject.SetActive(true);
    }

    public void ClickOK(object obj, EventArgs arg)
    {
        // Kept in a local so the callbacks run on the clicked request even if one of them shows a
        // new confirmation and replaces data.
        ConfirmationVO current = data;
        _PopSelf();
        // Order on OK: confirmCallBack(true), then OkClickHandler, then confirmWithSenderCB with
        // the view as sender.
        if (current != null && current.confirmCallBack != null)
        {
            current.confirmCallBack(true);
        }
        if (current != null && current.OkClickHandler != null)
        {
            current.OkClickHandler();
        }
        if (current != null && current.confirmWithSenderCB != null)
        {
            current.confirmWithSenderCB(obj, true);
        }
    }

    public void ClickCancel(object obj, EventArgs arg)
    {
        ConfirmationVO current = data;
        _PopSelf();
        // On Cancel the sender callback runs before CancleClickHandler, unlike the order on OK.
        if (current != null && current.confirmCallBack != null)
        {
            current.confirmCallBack(false);
        }
        if (current != null && current.confirmWithSenderCB != null)
        {
            current.confirmWithSenderCB(obj, false);
        }
        if (current != null && current.CancleClickHandler != null)
        {
            current.CancleClickHandler();
        }
    }



    #endregion



    private static Dictionary<string, int> m_refCenter = new Dictionary<string, int>();
}
