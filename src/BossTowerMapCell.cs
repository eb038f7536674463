/*
 * A map cell component: OnClick passes its stored grid coordinates, cell type and event id to the
 * assigned callback, if one is set.
 */
using UnityEngine;

public class BossTowerMapCell : MonoBehaviour
{
    public int eventID;
    [HideInInspector]
    public BossTowerMapVO.CellType cellType;
    [HideInInspector]
    public int x;
    [HideInInspector]
    public int y;
    public Callback callback;

    public delegate void Callback(int x, int y, BossTowerMapVO.CellType type, int eventID);

    public void OnClick()
    {
        if (callback != null)
        {
            callback(x, y, cellType, eventID);
        }
    }
}
