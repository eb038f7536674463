/*
 * Sends notification_module_popname with the module currently on top of the stack, then pops it.
 * Peeking first ensures the announced name is the one being removed.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// 是否执行去隐藏Pop界面压栈的界面
/// </summary>
public class PopModuleStackCommand : SimpleCommand
{
    public PopModuleStackCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        // A null body counts as true. Any non-null body must be a boxed bool, or the cast throws
        // InvalidCastException.
        bool isHidePre = notification.Body == null ? true : (bool)notification.Body;
        var proxy = Facade.RetrieveProxy(NameHelper.proxyModuleStack) as ModuleStackProxy;
        Facade.SendNotification(NameHelper.notification_module_popname, proxy.PeekModule());

        proxy.PopModule(isHidePre);
    }
}
