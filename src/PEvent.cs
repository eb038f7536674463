/*
 * Lists guild events as table items. UpdateEvents destroys all previous items and creates one per
 * event, skipping null and CREATE events. If this object is inactive, layout waits: needRes makes
 * OnEnable reposition the table and reset the drag panel a frame later.
 */
using UnityEngine;
using System.Collections.Generic;
using PrivetorLab.Core;

public class PEvent : MonoBehaviour {

    public GuildEventItem eventItemPrefab;
    public UITable eventTable;

    public UIDraggablePanel eventDragPanel;

    bool needRes;

    public List<GuildEventItem> eventList = new List<GuildEventItem>();

    public void UpdateEvents(GuildVO vo)
    {
        ClearEventsList();

        // vo.guildInfo.guildEvents and each group's events list must be non-null; only the entries
        // inside are checked.
        foreach(GuildEvents eventsVo in vo.guildInfo.guildEvents)
        {
            foreach(GuildEvent eventVo in eventsVo.events)
            {
                if(eventVo ==null)
                {
                    continue;
                }
                if(eventVo.type == (int)GuildManager.EventType.CREATE)
                {
                    continue;
                }
                GuildEventItem item = Instantiate(eventItemPrefab) as GuildEventItem;
                item.gameObject.transform.parent = eventTable.gameObject.transform;
                item.gameObject.transform.localPosition = Vector3.zero;
                item.gameObject.transform.localScale = Vector3.one;

                item.SetContent(eventVo);

                eventList.Add(item);

            }
        }

        if(gameObject.activeInHierarchy)
        {
            eventTable.Reposition();
            eventDragPanel.ResetPosition();
        }

        // Set even after an immediate layout, so the next enable lays out again.
        needRes = true;

    }

    protected void ClearEventsList()
    {
        foreach(GuildEventItem item in eventList)
        {
            if(item.gameObject != null)
            {
                // Immediate destruction removes old children before the new ones are laid out in
                // the same call.
                DestroyImmediate(item.gameObject);
            }
        }
        eventList.Clear();
    }

    void OnEnable()
    {
        if(eventList.Count>0 && needRes)
        {
            needRes = false;
            eventTable.Reposition();
            // The drag panel is reset a frame after the table repositions, not at once.
            Coroutines.NextFrame(()=>{ 
                eventDragPanel.ResetPosition();
            });
        }
    }
    
}
