/*
 * Pops the module stack through ModuleStackProxy, passing the ModulePopVO body's ignores, showNext
 * and notification values straight through. A body of any other type leaves popvo null.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;


/// <summary>
/// to pop module with some ignores.
/// </summary>
public class PopModuleIgnoreCommand : SimpleCommand
{
    public PopModuleIgnoreCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        ModulePopVO popvo = notification.Body as ModulePopVO;
        var proxy = Facade.RetrieveProxy(NameHelper.proxyModuleStack) as ModuleStackProxy;
        proxy.PopModule(popvo.ignores, popvo.showNext, popvo.notification);
    }
}
