using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// handles the info-loaded notification.
/// </summary>
public class LoadInfoOkCommand : SimpleCommand
{
    /// <summary>
    /// Nothing runs on construction; all handling is in Execute.
    /// </summary>
    public LoadInfoOkCommand()
    {
    }

    /// <summary>
    /// called when LoadInfoOkCommand is executed
    /// </summary>
    public override void Execute(INotification notification)
    {
    }
}
