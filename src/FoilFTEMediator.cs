/*
 * Shows and hides the foil first-time dialog in response to notifications. It adds two
 * notification names to the base interests, pushes the dialog over the deck background when asked
 * to show it, and pops it when asked to hide it.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class FoilFTEMediator : GameModuleMediator
{
    public new const string NAME = "FoilFTEMediator";

    public FoilFTEMediator(CardFoilFTEDialog view) : base("FoilFTEMediator", view)
    {
    }    

    public override string GetModuleName()
    {
        return "fte_foil_show_dialog";
    }

    public override IList<string> ListNotificationInterests()
    {
        // The base list is extended rather than replaced, so notifications the base mediator
        // listens for are still delivered.
        System.Collections.Generic.IList<string> list = base.ListNotificationInterests();
        list.Add("fte_foil_show_dialog");
        list.Add("hide_foil_fte");
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        // Base handling runs first for every notification, including the two handled below.
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case "hide_foil_fte":
                this.Pop(true);
                return;
            case "fte_foil_show_dialog":
                // The background is set before the push, so it is already in place when the dialog
                // is pushed.
                MainContainer.SetBackground("Bg/bg_deck");
                this.Push(false);
                return;
            default:
                return;
        }
    }
}
