/*
 * Wraps the event's DropVO in a GachaResultVO and sends it as the module_gacha_summary
 * notification.
 */
using UnityEngine;

public class MazeCommonRewardEvent : MazeEvent
{
    public override void Trigger(MazeEventManager eventManager, SimpleEventArgs args)
    {
        DropVO dropArgs = args.data as DropVO;
        
        GachaResultVO gr = new GachaResultVO{drop = dropArgs};

        ApplicationFacade.Instance.SendNotification("module_gacha_summary", gr);
    }
}
