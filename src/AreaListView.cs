/*
 * Builds the scrolling list of area rows for one map. It first works out which map gets the
 * first-row highlight, then clears the DScrollList and instantiates one AreaListItemView per area.
 * For city event maps it also appends a sweep button. Clicks on items and on the sweep button are
 * raised again through this view's own two events. Awake takes scrollList from the same
 * GameObject, which replaces any value assigned in the inspector.
 */
using System;
using UnityEngine;

/// <summary>
/// 区域列表
/// </summary>
public class AreaListView : MonoBehaviour
{

    public AreaListItemView areaListItemPrefab;
    public GameObject sweepItemPrefabe;

    /// <summary>
    /// scroll list component
    /// </summary>
    public DScrollList scrollList;
    /// <summary>
    /// 子项点击事件
    /// </summary>
    public event EventHandler<EventArgs> listItemClickHandler;
    public event EventHandler<EventArgs> sweepItemClickHandler;

    void Awake()
    {
        scrollList = GetComponent<DScrollList>();
    }

    /// <summary>
    /// clear the component
    /// </summary>
    void clear()
    {
        scrollList.RemoveAll();
    }

    /// <summary>
    /// 创建列表项
    /// </summary>
	public void createItems(AreaListVO vo)
    {
        string mapId = null;
        // Walks the maps in order, skipping non-default maps and stopping at the first null or
        // locked default map. mapId ends as the id of the last unlocked default map reached. For
        // example, with default maps A and B unlocked followed by a locked C, mapId is B.
        for (int i = 0; vo.maps != null && i < vo.maps.Length; i++)
        {
            if (vo.maps[i] == null)
            {
                break;
            }
            if (vo.maps[i].mapType != "default")
            {
                continue;
            }
            if (vo.maps[i].locked)
            {
                break;
            }
            mapId = vo.maps[i].id;
        }

        clear();
        int count = vo.areas.Length;

        for (int i = 0; i < count; i++)
        {
            QuestAreaVO areaVO = vo.areas[i];
            // Only the first area is highlighted, and only when this map is the last unlocked
            // default map and its id is 0_0, 0_1 or 0_2.
            bool bHighlight = (i == 0 && (vo.id == mapId && (vo.id == "0_0" || vo.id == "0_1" || vo.id == "0_2")));
            AreaListItemView areaItem = Instantiate(areaListItemPrefab) as AreaListItemView;
            scrollList.AddItem(areaItem.gameObject);
            areaItem.SetContent(areaVO, bHighlight);
            // Each row's click is passed to ItemClickHandler, which raises listItemClickHandler
            // with the same sender and arguments.
            areaItem.clickHandler += this.ItemClickHandler;
        }
        if(vo.type == QuestType.cityEvent)
        {
            GameObject btn = Instantiate(sweepItemPrefabe) as GameObject;
            scrollList.AddItem(btn);
            UIEventListener.Get(btn).onClick += this.SweepItemHandler;
        }

    }

   

    void SweepItemHandler(GameObject sender)
    {
        // sweepItemClickHandler must have a subscriber before the sweep button is clicked, because
        // it is invoked without a null check.
        sweepItemClickHandler(sender, new EventArgs());
    }

    void ItemClickHandler(System.Object target, EventArgs args)
    {
        listItemClickHandler(target, args);
    }

    public void OnAnimEnd() {
        scrollList.dragPanel.repositionClipping = true;
    }
}
