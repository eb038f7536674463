/*
 * Expects a string array body: [0] holds the bottom module name and [1] holds "true" or "false".
 * Both are passed to ModuleStackProxy.UpdateBottomModuleState.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class UpdateBottomModuleStateCommand : SimpleCommand
{
    public UpdateBottomModuleStateCommand()
    {

    }

    public override void Execute(INotification notification)
    {
        string[] args = notification.Body as string[];

        string bottomName = args[0];
        // bool.Parse ignores case but throws on any text other than true or false.
        bool isHide = bool.Parse(args[1]);

        ModuleStackProxy stack = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
        stack.UpdateBottomModuleState(bottomName, isHide);

    }
}
