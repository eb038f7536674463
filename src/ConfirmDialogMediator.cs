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
        _PopSelf();
        if (data != null && data.confirmCallBack != null)
        {
            data.confirmCallBack(true);
        }
        if (data != null && data.OkClickHandler != null)
        {
            data.OkClickHandler();
        }
        if (data != null && data.confirmWithSenderCB != null)
        {
            data.confirmWithSenderCB(obj, true);
        }
    }

    public void ClickCancel(object obj, EventArgs arg)
    {
        _PopSelf();
        if (data != null && data.confirmCallBack != null)
        {
            data.confirmCallBack(false);
        }
        if (data != null && data.confirmWithSenderCB != null)
        {
            data.confirmWithSenderCB(obj, false);
        }
        if (data != null && data.CancleClickHandler != null)
        {
            data.CancleClickHandler();
        }
    }



    #endregion



    private static Dictionary<string, int> m_refCenter = new Dictionary<string, int>();
}
