/*
 * Acts as the mediator for the single zodiac seal screen. It keeps the `ZodiacSealVO` received on
 * opening and hands it to the view each time the module is switched in. When
 * `module_zodiac_seal_done` names the same zodiac id and star, it marks its copy done, so the next
 * switch-in shows the sealed state. It also forwards its help notification to the shared help
 * page.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class ZodiacSealMediator : GameModuleMediator
{
    public new const string NAME = "ZodiacSealMediator";

    private ZodiacSealView mInnerView;
    private ZodiacSealVO mInnerData;

    public ZodiacSealMediator(ZodiacSealView view) : base(NAME, view)
    {
        this.mInnerView = view;
    }

    public override string GetModuleName()
    {
        return "module_zodiac_seal";
    }

    public override void OnModuleSwitchedIn()
    {
        MainContainer.SetOTABackground("zodiac_bg", true);
        this.mInnerView.SetContent(this.mInnerData);
    }

    public override IList<string> ListNotificationInterests()
    {
        var list = base.ListNotificationInterests();

        list.Add("module_zodiac_seal");
        list.Add("module_zodiac_seal_done");
        list.Add("module_zodiac_help");

        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);

        switch (notification.Name)
        {
            case "module_zodiac_seal":
                {
                    this.mInnerData = notification.Body as ZodiacSealVO;
                    // The deck detail panel starts hidden on each opening. The view is filled
                    // later, in `OnModuleSwitchedIn`.
                    this.mInnerView.sealDetail.gameObject.SetActive(false);
                    this.Push(false);
                }
                break;
            case "module_zodiac_seal_done":
                {
                    var vo = notification.Body as ZodiacSealVO;
                    // Both the zodiac id and the star must match. A seal of another star of the
                    // same zodiac leaves this one unchanged.
                    if (this.mInnerData.id == vo.id && this.mInnerData.star == vo.star)
                    {
                        this.mInnerData.status = ZodiacSealStatus.Done;
                    }
                }
                break;
            case "module_zodiac_help":
                {
                    this.SendNotification("module_feature_help", HelpPages.HELP_TYPE.ZODIAC);
                }
                break;
        }
    }
}
