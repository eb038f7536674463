/*
 * Lays out the home panel's event icons in an NGUI grid. SetEvents grows the item pool to the
 * number of events and fills items in order, skipping null events and hiding spare items. It
 * subtracts the time elapsed since UpdateTimeStamp from each countdown, then expands the grid.
 * Collapsing tweens every child to the origin, then moves all but the first far off screen.
 * Expanding asks the grid to reposition again.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;


public class HomePanelEventManager : MonoBehaviour
{
    [UnityEngine.SerializeField]
    private HomeEventInfo homeEventPrefab;

    private List<HomeEventInfo> homeEventList;
    private UIGrid grid;
    private TimeStamp timeStamp;
    private bool m_isExtend = false;

    private List<Transform> m_childEventItems = new List<Transform>();


    void Start()
    {
        ResetChildItem();
    }
	
    public void SetEvents(HomePanelVO.EventInfoVO[] eventInfos)
    {
        gameObject.SetActive(eventInfos != null);

        if(eventInfos == null)
        {
            return;
        }

        if (homeEventList == null)
        {
            homeEventList = new List<HomeEventInfo>();
        }

        // Items are created but never removed. A shorter array leaves extra items that
        // SetEventContent hides.
        int length = eventInfos != null ? eventInfos.Length : 0;

        int count = length - homeEventList.Count;

        CreateEventItem(count);

        if (count > 0)
        {
            // The child list is refreshed only when new items were added, so it always includes
            // the pooled icons.
            ResetChildItem();
        }

        SetEventContent(eventInfos);

        ExtendChildItem(true);
    }

    public void UpdateTimeStamp()
    {
        if (!timeStamp)
        {
            timeStamp = new TimeStamp();
        }
        else
        {
            timeStamp.UpdateStartTime();
        }
    }

    //设置活动栏的数据
    private void SetEventItem(HomeEventInfo eventItem, HomePanelVO.EventInfoVO eventInfo)
    {
        if (eventItem == null)
        {
            return;
        }

        eventItem.gameObject.SetActive(eventInfo != null);

        eventItem.SetEventItem(eventInfo);
    }

    private void CreateEventItem(int count)
    {
        if (count <= 0)
            return;

        for (; count > 0; count--)
        {
            HomeEventInfo child = NGUITools.AddChild(this.gameObject, homeEventPrefab.gameObject).GetComponent<HomeEventInfo>();

            homeEventList.Add(child);

            child.OnTimeUpEvent += EventItemTimeUp;
        }

        ResetPosition();
    }
    
    //设置活动的内容
    private void SetEventContent(HomePanelVO.EventInfoVO[] eventInfos)
    {
        bool find;

        // Needs timeStamp, so UpdateTimeStamp must have run before SetEvents. The result is the
        // span since that call.
        int time = timeStamp.GetTimeSpan(true);
        
        int dataIndex = -1;

        //在已经创建的项里查找并显示
        for (int i = 0; i < homeEventList.Count; i++)
        {
            find = false;

            // dataIndex is shared across items, so each item takes the next non-null event. For
            // example, with events [A, null, B] and three items: item 0 shows A, item 1 shows B,
            // and item 2 finds nothing and is hidden.
            while ((++dataIndex) < eventInfos.Length)
            {
                if (eventInfos[dataIndex] != null)
                {
                    find = true;
                    break;
                }
            }

            homeEventList[i].gameObject.SetActive(find);
            if (find)
            {
                // Writes the reduced countdown into the caller's VO objects.
                eventInfos[dataIndex].countDown -= time;
                homeEventList[i].SetEventItem(eventInfos[dataIndex]);
            }
        }
    }

    private void ResetPosition()
    {
        if (grid == null)
        {
            grid = this.GetComponent<UIGrid>();
        }

        // The grid lays out its active children the next time it updates. Hidden items take no
        // slot.
        grid.repositionNow = true;
    }

    private void EventItemTimeUp(HomeEventInfo item, HomePanelVO.EventInfoVO eventInfo)
    {
        // The timed-out item has already hidden itself, so repositioning closes the gap it leaves.
        ResetPosition();
        ApplicationFacade.Instance.SendNotification("home_event_time_up", eventInfo);
    }

    //刷新grid里的所有子节点
    private void ResetChildItem()
    {
        m_childEventItems.Clear();
        m_childEventItems.AddRange(transform.GetAllChilds());
    }

    public void OnExtendClick()
    {
        ExtendChildItem(!m_isExtend);
    }

    private void ExtendChildItem(bool _isExtend = true)
    {
        m_isExtend = _isExtend;
        if (_isExtend)
        {
            ResetPosition();
        }
        else
        {
            foreach (Transform childTran in m_childEventItems)
            {
                // Each child's tween runs HideAllChilde on completion, so the hide step runs once
                // per child.
                childTran.transform.DOLocalMove(Vector3.zero, 0.3f).OnComplete(HideAllChilde);
            }
        }
    }

    private void HideAllChilde()
    {
        for (int i = 1; i < m_childEventItems.Count; i++)//从1开始隐藏突出的第一个图标
        {
            // Parking at 9999 keeps the objects active but out of view. The next expand
            // repositions them through the grid.
            m_childEventItems[i].localPosition = Vector2.one * 9999;
        }
    }
}
