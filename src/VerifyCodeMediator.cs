/*
 * Opens and closes the verify-code module from PureMVC notifications. A show notification is
 * ignored while the module is active; otherwise its VerifyVO body goes into a fresh
 * VerifyCodeParam and the module is pushed. On switching in, a random deck item from GDSProxy is
 * added to that parameter and handed to the view; the result notification pops the module, and
 * switching out clears the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class VerifyCodeMediator : ModuleMediator
{
    public new const string NAME = "VerifyCodeMediator";
    private VerifyCodeParam mVerifyParam = null;
    public VerifyCodeMediator(VerifyCodeView view)
        : base(NAME, view)
    {

    }

    #region implement IMediator
    public override string GetModuleName()
    {
        return NAME;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add("module_verifycode_show");
        list.Add("module_verifycode_result");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "module_verifycode_show":
                if (isActive ) return;
                // The as cast yields null for any other body type, and the view's SetContent then
                // logs an error and shows nothing.
                VerifyVO verifyVO = notification.Body as VerifyVO;
                mVerifyParam = new VerifyCodeParam();
                mVerifyParam.verifyVo = verifyVO;
                Push(true);
                break;
            case "module_verifycode_result":
                Pop(true);
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
        MainContainer.DisableTouch(false);
        if (mVerifyParam != null)
        {
            mVerifyParam.deckItemVo = GDSProxy.Instance.gds_GetRandomItemVO();
            VerifyCodeView p = ViewComponent as VerifyCodeView;
            p.SetContent(mVerifyParam);
        }
    }

    public override void OnModuleSwitchedOut()
    {
        VerifyCodeView p = ViewComponent as VerifyCodeView;
        p.Clear();
    }
    #endregion implement IMediator
}
