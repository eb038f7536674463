/*
 * Shows the guild-battle summary screen for two notifications: the end-of-battle result and a
 * mid-battle MVP result, both carrying GVGBattleResultData. Each one pushes the module and fills
 * the view, and the mid case tells the view to hide rewards. A 0.6 screen mask is shown on
 * switch-in. On switch-out the view's created items are removed, the mask is hidden and the fixed
 * background is released.
 */
using System.Collections.Generic;

using PrivetorLab.Core;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class GVGBattleResultMediator : GameModuleMediator
{
	public new const string NAME = "GVGBattleResultMediator";
	
    public GVGBattleResultMediator(GVGBattleResultView view) : base(NAME, view) 
    {
        // The view's close handler reaches handleAction through this.
        innerView.actionHandler = this;
    }
	
	public new GVGBattleResultView innerView
    {
        get
        {
            return ViewComponent as GVGBattleResultView;
        }
    }
	
	public override string GetModuleName()
    {
        return "module_gvg_battle_result";
    }
	
	public override void OnRegister()
    {
        base.OnRegister();
    }

    public override void OnModuleSwitchedIn()
    {
        base.OnModuleSwitchedIn();
		
        MainContainer.ShowScreenMask(true, false, false, null, null, 0.6f);
    }
	
    public override IList<string> ListNotificationInterests()
    {
        IList<string> notis = base.ListNotificationInterests();
        
		notis.Add("module_gvg_battle_result");
		notis.Add("module_gvg_mid_battle_result");
		
        return notis;
    }
	
	public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        GVGBattleResultData data = notification.Body as GVGBattleResultData;

        // A missing body, or one of another type, is ignored, so the module is not pushed.
        if (data == null)
        {
            return;
        }
        switch (notification.Name)
        {
            case "module_gvg_battle_result":
                Push(true);
			    innerView.SetContent(data);
                break;

			case "module_gvg_mid_battle_result":
                Push(true);
			    innerView.SetContent(data, true);
                break;
        }
    }
	
	public override void handleAction(string action, object data, object sender)
    {
        switch (action)
        {
            case "action_close":
                Pop(true);
                break;
        }
    }
	
    public override void OnModuleSwitchedOut()
    {
        base.OnModuleSwitchedOut();
        // Clear removes the honour rows and rewards, since the view's SetContent only adds new
        // ones.
        innerView.Clear();

        MainContainer.ShowScreenMask(false, false, false, null, null, 0.6f);
        MainContainer.SetFixedBackground(false);
    }
}
