/*
 * A PureMVC simple command whose Execute ignores its notification and does nothing.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class GetBossListCommand : SimpleCommand {

    public GetBossListCommand() 
    {
    }
    
    public override void Execute( INotification notification)
    {
    }
}
