using System.Collections.Generic;
using PureMVC.Interfaces;

/// <summary>
/// The dragon nest (module_dragon_nest, DragonNestProxy.RequestDragonNest's answer, or a link that asks for it): shows
/// the dragons; a dragon's fight button asks DragonNestProxy for the versus screen. Back from a battle's result, the nest is asked again.
/// </summary>
public class DragonNestMediator : GameModuleMediator
{
    public new const string NAME = "DragonNestMediator";

    private DragonNestView mInnerView;
    private DragonNestVO mInnerData;

    public DragonNestMediator(DragonNestView view) : base(NAME, view)
    {
        mInnerView = view;
        view.fightHandler += OnFight;
    }

    public override string GetModuleName()
    {
        return NameHelper.module_dragon_nest;
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> list = base.ListNotificationInterests();
        list.Add(NameHelper.module_dragon_nest);
        return list;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        switch (notification.Name)
        {
            case NameHelper.module_dragon_nest:
                if (notification.Body == null)
                {
                    // a link (side bar, event centre) opens the nest: ask for it first
                    dragonNestProxy.RequestDragonNest();
                    break;
                }
                mInnerData = notification.Body as DragonNestVO;
                if (isActive)
                {
                    mInnerView.SetContent(mInnerData);
                }
                else
                {
                    Push(false);
                }
                break;
        }
    }

    public override void OnModuleSwitchedIn()
    {
        mInnerView.SetContent(mInnerData);
    }

    public override void OnModuleReturned(string lastModule)
    {
        if (lastModule == NameHelper.module_dragon_nest_result)
        {
            dragonNestProxy.RequestDragonNest();
        }
    }

    void OnFight(object sender, SimpleEventArgs args)
    {
        dragonNestProxy.GetVSInfo(new object[] { args.data });
    }

    DragonNestProxy dragonNestProxy
    {
        get { return Facade.RetrieveProxy(DragonNestProxy.NAME) as DragonNestProxy; }
    }
}
