/*
 * Shows one tab's list of world boss cells in a scrolling grid. It reuses a pool of cell views:
 * loading a list hides every cell, then reuses or creates one per entry. Single entries are
 * updated or hidden later by matching `cellId` among the cells that are showing.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldBossTable : MonoBehaviour
{
    public UIDraggablePanel dragPanel;
    public UIGrid grid;
    public WorldBossCellView itemPrefab;

    private WorldBossTab mTab;
    /// <summary>
    /// The list last given to `SetContent`. `UpdateItem` replaces entries in it, and `RemoveItem`
    /// leaves it as it is.
    /// </summary>
    private IWorldBossCellVO[] mData;

    /// <summary>
    /// The pool only grows. Cells beyond the current list are hidden, not destroyed, so a list of 5
    /// after one of 8 leaves 3 hidden cells.
    /// </summary>
    private List<WorldBossCellView> itemsList = new List<WorldBossCellView>();

    public void SetContent(WorldBossTab tab, IWorldBossCellVO[] bosses)
    {
        this.mTab = tab;
        this.mData = bosses;

        for (int i = 0; i < this.itemsList.Count; ++i)
        {
            this.itemsList[i].gameObject.SetActive(false);
        }

        // A null list leaves every cell hidden, which is how a tab is cleared.
        for (int i = 0; bosses != null && i < bosses.Length; i++)
        {
            WorldBossCellView item = null;
            if (i >= this.itemsList.Count)
            {
                item = Instantiate(this.itemPrefab) as WorldBossCellView;
                item.transform.parent = this.grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localRotation = Quaternion.identity;
                item.transform.localScale = Vector3.one;
                this.itemsList.Add(item);
            }
            else
            {
                item = itemsList[i];
            }

            item.gameObject.SetActive(true);
            item.SetContent(tab, bosses[i]);
        }

        // The grid is re-laid out and the scroll position reset after cells are shown or hidden.
        this.grid.repositionNow = true;
        this.dragPanel.resetPosition = true;
    }

    public void UpdateItem(IWorldBossCellVO vo)
    {
        // Replaces only the first stored entry with the same `cellId`. An entry that isn't found
        // leaves the list unchanged, but a showing cell is still refreshed.
        for (int i = 0; this.mData != null && i < this.mData.Length; i++)
        {
            if (this.mData[i] != null && this.mData[i].cellId == vo.cellId)
            {
                this.mData[i] = vo;
                break;
            }
        }

        var itemview = this.FindItem(vo);
        if (itemview != null)
        {
            itemview.SetContent(this.mTab, vo);
        }
    }

    public void RemoveItem(IWorldBossCellVO vo)
    {
        var itemview = this.FindItem(vo);
        if (itemview != null)
        {
            // Hides the cell, re-lays out the grid to close the gap, and pulls the scroll panel
            // back inside its bounds.
            itemview.gameObject.SetActive(false);
            this.grid.Reposition();
            this.dragPanel.RestrictWithinBounds(false);
        }
    }

    /// <summary>
    /// Looks only at active cells, so hidden pool cells holding old data never match. It returns
    /// the first hit, or null.
    /// </summary>
    private WorldBossCellView FindItem(IWorldBossCellVO vo)
    {
        for (int i = 0; i < this.itemsList.Count; ++i)
        {
            if (this.itemsList[i].gameObject.activeSelf && this.itemsList[i].cellData.cellId == vo.cellId)
            {
                return this.itemsList[i];
            }
        }
        return null;
    }
}
