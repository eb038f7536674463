using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arena lobby: the arena rooms (ArenaEntrance: name, countdown, players) under the player's arena header. A room
/// picked is marked; the enter button sends enterHandler with it when the player meets its requirements, else
/// shows them (ArenaDetail); the detail button shows them too.
/// </summary>
public class ArenaLobbyView : MonoBehaviour
{
    public ArenaHeader header;
    public ArenaTopInfo topInfo;
    public UIGrid grid;
    public ArenaEntrance entrancePrefab;
    public ArenaDetail detail;
    public GameObject enterButton;
    public GameObject detailButton;

    /** body: the SmallArenaVO of the room to enter */
    public event EventHandler<SimpleEventArgs> enterHandler;

    private List<ArenaEntrance> entrances = new List<ArenaEntrance>();
    private ArenaEntrance selected;

    void Awake()
    {
        UIEventListener.Get(enterButton).onClick = OnEnterClick;
        UIEventListener.Get(detailButton).onClick = OnDetailClick;
    }

    /// <summary>
    /// Shows the rooms of vo, the room whose id is selectedId marked (the first when none is).
    /// </summary>
    public void SetContent(BigArenaVO vo, int selectedId)
    {
        header.UpdateTickets();
        topInfo.SetContent(true, true);
        foreach (ArenaEntrance entrance in entrances)
        {
            Destroy(entrance.gameObject);
        }
        entrances.Clear();
        selected = null;
        for (int i = 0; vo.children != null && i < vo.children.Length; i++)
        {
            ArenaEntrance entrance = NGUITools.AddChild(grid.gameObject, entrancePrefab.gameObject).GetComponent<ArenaEntrance>();
            entrance.SetContent(vo.children[i]);
            entrance.itemClickHandler += OnEntranceClick;
            entrances.Add(entrance);
            if (selected == null || vo.children[i].childId == selectedId)
            {
                Select(entrance);
            }
        }
        grid.Reposition();
    }

    void Select(ArenaEntrance entrance)
    {
        selected = entrance;
        foreach (ArenaEntrance e in entrances)
        {
            e.MarkAsSelected(e == entrance);
        }
    }

    void OnEntranceClick(object sender, SimpleEventArgs args)
    {
        Select(sender as ArenaEntrance);
    }

    void OnEnterClick(GameObject go)
    {
        if (selected == null)
        {
            return;
        }
        if (ArenaDetail.checkMeetsRequirement(selected.data))
        {
            enterHandler(this, new SimpleEventArgs(selected.data));
        }
        else
        {
            OnDetailClick(go);
        }
    }

    void OnDetailClick(GameObject go)
    {
        if (selected == null)
        {
            return;
        }
        detail.setContent(selected.data);
        detail.show();
    }
}
