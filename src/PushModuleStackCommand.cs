/*
 * Pushes a module onto the stack from a two-element string array body. Element 0 is the module
 * name, and element 1 must parse as a bool, for example {"shop", "true"}.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns;


/// <summary>
///  to push module into stack.
/// </summary>
public class PushModuleStackCommand : SimpleCommand
{
    public PushModuleStackCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        string[] data = notification.Body as string[];
        string moduleName = data[0];
        // bool.Parse accepts "true" or "false" in any letter case and throws FormatException for
        // other text.
        bool isSaveModule = bool.Parse(data[1]);
        var proxy = Facade.RetrieveProxy(NameHelper.proxyModuleStack) as ModuleStackProxy;
        proxy.PushModule(moduleName, isSaveModule);
    }

}
