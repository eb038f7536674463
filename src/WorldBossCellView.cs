/*
 * Base cell that stores its tab and data; subclasses call base.SetContent before filling in their
 * own views.
 */
using UnityEngine;

public abstract class WorldBossCellView : MonoBehaviour
{
    [HideInInspector]
    public WorldBossTab tab;

    public IWorldBossCellVO cellData;

    public virtual void SetContent(WorldBossTab tab_, IWorldBossCellVO vo)
	{
        tab = tab_;
        cellData = vo;
    }
}
