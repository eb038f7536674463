/*
 * Turns a maze drop that contains a boss into a boss fight. The first boss is added to BossProxy,
 * then the boss fight command is sent with the source "MazeBoss".
 */
using UnityEngine;

public class MazeBossEvent : MazeEvent
{
    public override void Trigger(MazeEventManager eventManager, SimpleEventArgs args)
    {
        DropVO bossArgs = args.data as DropVO;
        BossFightVO bf=null;
        // Only the first boss in the list is used. Nothing happens when the drop, its boss list or
        // the first entry is null.
        if (bossArgs != null&&bossArgs.bossList!=null&&bossArgs.bossList[0]!=null)
        {
            bf=new BossFightVO{bossData=bossArgs.bossList[0],bossSrc="MazeBoss"};
            
            ((BossProxy) ApplicationFacade.Instance.RetrieveProxy("BossProxy")).AddBoss(bossArgs.bossList[0]);
        
            ApplicationFacade.Instance.SendNotification(BossFightCommand.BOSS_FIGHT_COMMAND, bf);
        }
    }
}
