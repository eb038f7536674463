using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using LuaSystem;

/// <summary>
/// preload command.
/// </summary>
public class PreLoadCommand : SimpleCommand
{
    public PreLoadCommand()
    {
    }

    /// <summary>
    /// called when command excuted.
    /// </summary>
    public override void Execute(INotification notification)
    {
        // Only defers to the base SimpleCommand and adds no preload work itself.
        base.Execute(notification);
    }
}
