/*
 * Shows a long vertical list with a small pool of recycled items inside a UIDraggablePanel.
 * list_positions holds each virtual index's offset from the first item. Each move event of the
 * panel runs GetMoveDitance, which compares the panel's y with borders around curIndex and shifts
 * curIndex by one. UpdateMove then carries the item from one end of mChildes to the other, places
 * it at list_positions[curMax] or [curMin] and reports it through OnItemMoved. Items come from
 * InitItem or SetItemListAsSelfChileds and the virtual count from SetMaxCountent; Awake must run
 * first so targetTrans is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 循环列表
/// </summary>
public class UIWrapContent : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Awake, which subscribes to its move and reposition events and takes
    /// its transform as the scrolled target.
    /// </summary>
    public UIDraggablePanel draggablePages;
    public UIScrollBar mScrollBar;
    /// <summary>
    /// Pooled items in on-screen order; MoveDown and MoveUp rotate this list so that index 0 stays
    /// the topmost item.
    /// </summary>
    List<Transform> mChildes;
	/// <summary>
	/// Offset of each virtual index from the first item: entry i starts as i * itemSize truncated
	/// to int, and SetItemOffset adds to later entries.
	/// </summary>
	List<int> list_positions;
	Transform targetTrans;
    // 是否自身控制，布局<br/>
    public bool selfReposition = true;
	// 每个容器的高<br/>
	public float itemSize { get; set; }
    // 每个容器的间距
    public float itemSpace { get; set; }
	//屏幕上显示的项数<br/>
	public int childeCountInScreen;
	public List<Transform> ItemList { get { return mChildes; } }
	/// <summary>
	/// Local y of the first item and of the panel, captured in SetInitPosition; MoveItem measures
	/// from the first, and the borders and scroll value from the second.
	/// </summary>
	private float childBeginPos;
	private float targetBeginPos;
	/// <summary>
	/// Panel y offset at which the last screenful begins, set by UpdateGolbalBorad and used as the
	/// scroll bar's full range.
	/// </summary>
	private float endPos;

	/// <summary>
	/// Panel y thresholds around curIndex: passing downBoradPos steps curIndex forward, and
	/// dropping below upBoradPos steps it back.
	/// </summary>
	private float upBoradPos;
	private float downBoradPos;

	private int times;
	/// <summary>
	/// curIndex counts border crossings of the panel; curMin and curMax are the virtual indices
	/// held by the first and last pooled items.
	/// </summary>
	private int curIndex;
	private int curMin;
	private int curMax;
	private float curPosition;
    private bool isInit;
    /// <summary>
    /// Units per frame for the fast phase of IE_MoveTo; the slow phase uses a fifth of this, 10.
    /// </summary>
    private readonly int speed = 50;
	private int maxCount;

    #region 指定方法
    public Action<GameObject> OnItemCreate;
    public Action OnItemCreateDown;
    public Action<GameObject,int> OnItemMoved;
    public Action OnItemResetPosition;
    #endregion

    private UITable table;
	public void InitItem(GameObject prefab,int createCount)
    {
       StartCoroutine(IE_CreateItem(prefab, createCount));
    }


    /// <summary>
    /// 以下3部分是几乎所有列表的大致框架，需要自己自定义的部分为：
    /// 1，循环列表的滚动条：
    ///     由于这个列表框架，可有的滚动条是以游戏物体item1的锚点来确定滚动位置的，所以必须确保第一项的大小等于其他项
    /// </summary>
    public void SetItemListAsSelfChileds(bool needInit = true)
    {
        if (mChildes == null)
        {
            mChildes = new List<Transform>();
        }
        mChildes.Clear();
        if (mChildes == null || mChildes.Count == 0)
        {
            mChildes = new List<Transform>();
            // Takes this object's children in hierarchy order as the pool.
            for (int i = 0, imax = transform.childCount; i < imax; ++i)
            {
                mChildes.Add(transform.GetChild(i));
            }
        }
        // ResetPosition passes false, so the existing position table and the measured itemSize are
        // kept.
        if(needInit){
            SetInitPosition();
        }
    }
    private void SetItemList(IEnumerable<Transform> list)
    {
        // Copies the created transforms, then measures itemSize and rebuilds the positions from
        // index 0.
        mChildes = new List<Transform>(list);
        SetInitPosition();
    }

    IEnumerator IE_CreateItem(GameObject prefab,int creatCount)
    {
        // Waits one frame before creating anything.
        yield return null;
       
        GameObject parent = gameObject;        
        int curIdx = 0;
        GameObject goTmp = null;
        var list = new List<Transform>();
        while (curIdx < creatCount)
        {
            goTmp = NGUITools.AddChild(parent, prefab);
            list.Add(goTmp.transform);
            curIdx++;
            if (OnItemCreate != null)
            {
                OnItemCreate(goTmp);
            }
            // Yields after every third item to spread creation over frames; 10 items yield after
            // the 3rd, 6th and 9th.
            if (curIdx % 3 == 0)
            {
                yield return null;
            }
        }

        yield return null;
        // Pool setup must come before SetMaxCountent, which reuses the stored maxCount to size the
        // table and the scroll bar; the layout pass waits one more frame.
        SetItemList(list);
        SetMaxCountent(maxCount);
        yield return null;
        ResetChildePosition();
        if (OnItemCreateDown != null)
        {
            OnItemCreateDown();
        }
    }
    
    /// <summary>
    /// 2,滚动函数：
    ///    滚动的位置是相对于滚动容器item1开始的，这个和平时写的那种周期滚动是有很大不同的
    ///    性能上，平常那种滚动方式是以中心位置100%不变化为中心，动态改变两边item的任务，两个方向都是不断加减直到无数。
    ///    而这里的滚动是通过判断是否离当前的边界值足够大后，把相反方向的那个物体（如上个，中心主要针对的列表是竖着的那种）移动到显示列表的那端，并增加索引，不改变当前滚动掉的这一项的位置(这样滚动条就正常了)。
    /// </summary>     
    private void SetInitPosition()
    {
        // targetTrans is set in Awake, so calling this before Awake throws.
        childBeginPos = mChildes[0].transform.localPosition.y;
        targetBeginPos = targetTrans.localPosition.y;
        CalculateItemSize();
        InitData();
    }

    void ResetToTop()
    {
        times = 0;
        curIndex = curMin = 0;
        // The pool first covers indices 0 to Count - 1.
        curMax = mChildes.Count - 1;
        curPosition = targetTrans.localPosition.y;
    }

    void ResetWrapContent()
    {
        if (mChildes == null) return;
        CalculateItemSize();
        ResetToTop();
        // A new list, so ResizePositionsList fills every entry from index 0.
        list_positions = new List<int>();
        ResizePositionsList();
    }

    private void ResizePositionsList()
    {
        // Grows by appending countList * itemSize, or shrinks by trimming from the end; with
        // itemSize 80.5 and maxCount 3 the table is 0, 80, 161. Appended entries do not include
        // earlier SetItemOffset shifts.
        int size = maxCount - list_positions.Count;
        if (size > 0)
        {
            int countList = list_positions.Count;
            while (size>0)
            {
                list_positions.Add((int)(countList * itemSize));                
                countList++;
                size--;
            }
        }
        else
        {
            size = -size;
            while (size > 0)
            {
                list_positions.RemoveAt(list_positions.Count - 1);
                size--;
            }
        }
    }

    /// <summary>
    /// 3，滚动条的样式设置    
    ///    比较恶心的就是数据的计算，这个很大程度依靠想象力把你的思维模式提高到几何高度才能理清楚。    
    ///     怎么都要设置滚动条的样式，然后需要大小随着列表的数量变化而改变，其实这本身是有规律可寻的  ，只是这个规律（公式）是多变的，找到所有可能的组合就可以开始算了。
    ///     当然咯，NGUI的文档讲了一堆的计算方法，不过还是没有动手来的实际。
    /// NOTE：也不是计算，具体可以参见后面的ResetScrollBar方法。
    /// 每个滚动条默认是容不下全部item的，那么获取其高度就可以得知滚动条的占比量，然后就是怎么算：
    /// 1，默认情况下，滚动条的大小就是与item1的大小对比的，只要拖动滚动条就是拖动item1容器来滚动这一项设定。
    /// 2，如上图，滚动条大小不是竖直方向上的整个面板，那这个本身就是NGUI提供的barsize和滚动条高度的比例，
    ///     那么在假设滚动面板无滚动条时滚动面板的高度时的滚动条占比我们就得到了，接下来就是要把这个占比应用于滚动最远端时的那个高度来改面板的高度，
    ///     我暂且叫它barSize，然后就可以通过NGUI的属性来设置了。
    /// 3，第2点（barsize的设置）完成之后，把滚动条的值设置为item1的锚点，那么滚动系统改变时就可以改变滚动条了。
    /// 这样写第一个循环滚动列表的基本逻辑和大多数UI设置都是多个组件配合来实现的，当然其他还有一些列表的css性质的地方，不过没有必要看了，    
    /// </summary>
    public void SetMaxCountent(int maxCount)
    {
        this.maxCount = maxCount;

        // IE_MoveTo turns drag off while it runs; setting the count turns it back on.
        if (!draggablePages.enableDrag)
        {
            draggablePages.enableDrag = true;
        }

        // An existing table is only resized and the indices are kept; otherwise the table is
        // rebuilt and the indices return to the top.
        if (PositionListExsit())
        {
            ResizePositionsList();
        }
        else
        {
            ResetWrapContent();
        }
        // The borders depend on the resized table, so they are recalculated before the scroll bar.
        UpdateGolbalBorad();
        UpdateBoradPosition();

        ResetScrollBar();
    }

    public void SetItemOffset(int index,int offset)
    {
        if (!PositionListExsit())
        {
            return;
        }
        // Only entries after index move: index 2 with offset 30 adds 30 to entry 3 onward. Items
        // already placed stay where they are until they are moved again.
        for (int i = index + 1; i < list_positions.Count; i++ )
        {
            list_positions[i] += offset;
        }
        UpdateGolbalBorad();
        UpdateBoradPosition();
    }

    /// <summary>
    /// 这个函数要独立出来，方便第一个滚动条改变时调用而设置滚动条自身的变化，还有就是可能需要动态改变每个容器的高度，把这些组内化会使得程序的健壮性没有那么好
    /// </summary>
    public int GetCurIndex()
    {
        return curIndex;
    }
    bool hideScrollBar;
	public void ResetScrollBar()
	{
		if (mScrollBar != null)
		{
			// This is the visible fraction: 5 on screen of 20 gives 0.25, while 5 of 4 gives 1.25
			// and hides the bar, as does maxCount 0.
			float d = (float)childeCountInScreen / (float)maxCount;  //大约是多少倍
            hideScrollBar = d >= 1 || maxCount <= 0;
            mScrollBar.barSize = d;
            mScrollBar.alpha = hideScrollBar ? 0 : 1;
            // Does nothing when the bar has just been hidden.
            SetScrollBarValue(0f);
		}
	}


    #region 功能接口

    public void GotoIndex(int targetIndex)
	{
		if (!PositionListExsit()){
			return;
		}
		
        // StopAllCoroutines also halts any earlier IE_MoveTo and any IE_CreateItem still running
        // on this component.
        targetIndex = Mathf.Clamp(targetIndex, 0, list_positions.Count - 1);
		StopAllCoroutines();
		StartCoroutine(IE_MoveTo(Vector3.up * list_positions[targetIndex]));

	}    

    public void ResetPosition(bool needRrsortChilde = false)
    {
        // Ignored until InitData has run.
        if (!isInit)
        {
            return;
        }
     
        if(draggablePages!=null){
            draggablePages.resetPosition = true;
        }

        if (needRrsortChilde)
        {
            // 还要重置整体排序
            SetItemListAsSelfChileds(false);
            // Children are read again in hierarchy order and stacked from the top; the position
            // table and itemSize are kept.
            ResetChildePosition();
            ResetToTop();
            UpdateBoradPosition();
            UpdateGolbalBorad();
        }
    }

    public T[] GetItemListComponents<T>() where T : MonoBehaviour
    {
        if (ItemList == null)
        {
            return null;
        }
        return ItemList.ConvertAll<T>(item => item.GetComponent<T>()).ToArray();
    }
    #endregion

    #region unity methods

    void Awake()
    {
        draggablePages.OnMovingEvent += OnMove;
        if (selfReposition)
        {
            draggablePages.OnReposition += OnDagePanelRepostion;
        }
        // An optional UITable on this object takes over layout in ResetChildePosition.
        table = GetComponent<UITable>();
        targetTrans = draggablePages.transform;
    }
    #endregion

    #region events

    public void UpdateScrollBar()
    {
		if (mScrollBar == null || hideScrollBar)
		{
			return;
		}
		// Fraction of the scroll range covered: with targetBeginPos 0, endPos 1200 and panel y 300
		// the value is 0.25.
		float dis = targetTrans.localPosition.y - targetBeginPos;
	    float coverDis = endPos  - targetBeginPos;
		float value = dis / coverDis;
		SetScrollBarValue(value);
    }

	void SetScrollBarValue(float value)
	{
		if (mScrollBar == null || hideScrollBar) { 
			return; 
		}
		mScrollBar.scrollValue = value; 
	}

   

    void InitData()
    {
        ResetWrapContent();
        isInit = true;
    }

    /// <summary>
    /// 获取每个项的大小
    /// </summary>
    void CalculateItemSize()
    {
        // Measured once, from the first item's widget bounds plus itemSpace; a nonzero itemSize
        // set beforehand is kept. An empty pool makes mChildes[0] throw.
        if (itemSize == 0 && mChildes != null && mChildes[0] != null)
        {
            itemSize = NGUIMath.CalculateRelativeWidgetBounds(mChildes[0]).size.y;
            itemSize += itemSpace;
        }
    }

    void OnDagePanelRepostion(object sender, System.EventArgs args)
    {
        // Once the list holds items, a panel reposition jumps back to index 0.
        if (!isInit || maxCount <= 0) {
            return;
        }
        GotoIndex(0);
    }

    void OnMove(Vector3 args) {
        if (!isInit) {
            return;
        }
        // GetMoveDitance updates curIndex and the borders before any item is rotated.
        times = GetMoveDitance();
        UpdateMove(times);
        UpdateScrollBar();
    }

    #endregion    

    /// <summary>
    /// 基本思路:
    /// 永远不动列表的第一个容器，在屏幕的上方<br/>
    /// 从更新开始后指定一个index，获取第一个容器的大小（height）<br/>
    /// 当更新后，列表的位置的高度除以height,就可以得到相应的step。<br/>
    /// 则将列表中的前一个item放到最后一个index，再step--,直道step为0,break<br/>
    /// 然后index的值加step<br/>
    /// 并设置板块
    /// </summary>
    /// <param name="step"></param>
    void UpdateMove(int step)
    {
        // step is only ever -1, 0 or 1, so at most one item moves per event.
        if (!IsTheBottom() &&  step > 0)
        {
            MoveDown(step);
        }
        else if (!IsTheTop() && step < 0)
        {
            MoveUp(step);
        }
    }

    void MoveDown(int step)
    {
        // The first screenful scrolls without recycling; after that, each step moves the top item
        // below the last one and rotates it to the end of mChildes.
        if (curIndex < childeCountInScreen)
        {
            return;
        }
        // SetBoard runs first, so curMax already names the newly revealed index.
        SetBoard(step);        
        for (int i = 0; i < step; i++)
        {
            Transform t = mChildes[0];
            MoveItem(t, true, curMax);
            mChildes.RemoveAt(0);
            mChildes.Add(t);
        }
    }

	void MoveUp(int step)
    {
		// No recycling happens while the pool already starts at index 0, or once curIndex exceeds
		// maxCount - childeCountInScreen + 1.
		if (curIndex > maxCount - childeCountInScreen + 1 || curMin <= 0)
        {
            return;
        }
        SetBoard(step);        
        step *= -1;
        for (int i = 0; i < step; i++)
        {
            // The bottom item is placed at the new curMin and rotated to the front.
            Transform t = mChildes[mChildes.Count - 1];
            MoveItem(t, false, curMin);
            mChildes.Insert(0, t);
            mChildes.RemoveAt(mChildes.Count - 1);
        }
    }
    /// <summary>
    /// 更新帧数与底部的边界值
    /// </summary>
	void UpdateGolbalBorad()
	{
        if (!PositionListExsit())
        {
            return;
        }
		
		// endPos is the offset of the first item of the last screenful: 20 entries with 5 on
		// screen gives list_positions[15], and a shorter list clamps to entry 0.
		int off = list_positions.Count - childeCountInScreen;
		off = Mathf.Clamp(off, 0, list_positions.Count);
		
		endPos = list_positions[off];
	}
    /// <summary>
    /// 移动项,包括位置、index等<br/>
    /// 这也是循环滑动的最关键的部分
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="isDown">是向下移动</param>
	bool  MoveItem(Transform item,bool isDown = true,int index = 0)
    {
        Vector3 pos = item.localPosition;
        // Items go down in negative y from the first item: childBeginPos 0 and an entry of 560 put
        // the item at y -560.
        pos.y = list_positions[index] - childBeginPos;
        pos.y = -pos.y;
        item.localPosition = pos;

        if (OnItemMoved != null)
        {
            OnItemMoved(item.gameObject, index);
        }

        return true;
    }

    /// <summary>
    /// 更新当前item相对于targetTrans的y轴坐标
    /// </summary>
    void RecordPosition()
    {
        if (targetTrans == null)
        {
            return;
        }
        UpdateBoradPosition();
    }
    /// <summary>
    /// 更新边界值
    /// </summary>
    void UpdateBoradPosition()
    {
		if (!PositionListExsit())
		{
			return;
		}
		
		// With itemSize 80, targetBeginPos 0 and curIndex 3, downBoradPos is 320 and upBoradPos is
		// 160; at index 0 the upper border is -1.
		int tmpIndex = curIndex + 1;
		tmpIndex = Mathf.Clamp(tmpIndex, 0, list_positions.Count-1);
		
		int topIndex = curIndex - 1;
        
        downBoradPos = list_positions[tmpIndex] + targetBeginPos ;
        upBoradPos = topIndex < 0 ? -1 : list_positions[topIndex] + targetBeginPos ;
    }

    /// <summary>
    /// 获取移动的方向
    /// 1：往下
    ///-1:往上
    ///0 不动
    /// </summary>
    /// <returns>The move ditance.</returns>
    int GetMoveDitance()
    {
        curPosition = targetTrans.localPosition.y;
        int step;
        if (curPosition > downBoradPos)
        {
            step = 1;
        }
        else if (curPosition < upBoradPos)
        {
            step = -1;
        }
        else
        {
            return 0;
        }

        // Moving up is ignored while curMin is 0, and moving down once curMax reaches maxCount -
        // 1; curIndex is left unchanged in both cases.
        if ((curMin == 0 && step < 0) || (curMax >= maxCount - 1 && step > 0))
        { 
            return 0; 
        }

        if (step != 0)
        {
            curIndex += step;
            RecordPosition();
        }
        
        return step;
    }

    void SetBoard(int step)
    {
        curMax += step;
        curMin += step;
        // Clamping keeps curMax at least Count - 1 and keeps both bounds within 0 to maxCount.
        curMax = Mathf.Clamp(curMax, mChildes.Count - 1, maxCount);
        curMin = Mathf.Clamp(curMin, 0, maxCount);
    }

    /// <summary>
    /// 移动滚动区域至目标位置
    /// </summary>
    /// <param name="targetPos">移动至此项指定的位置</param>
    IEnumerator IE_MoveTo(Vector3 targetPos)
    {
        
        Vector3 moveDir = (targetPos - draggablePages.transform.localPosition);
        // Only the vertical offset matters; a remaining squared distance of 1.1 or less ends the
        // move at once.
        moveDir.x = moveDir.z = 0;
        float minClamp = 1.1f;
        if (moveDir.sqrMagnitude <= minClamp)
        {
            yield break;
        }
        
        moveDir.Normalize();
        // Drag stays off until the move finishes; if the coroutine is stopped early,
        // SetMaxCountent turns it on again.
        draggablePages.enableDrag = false;
        // The fast phase moves 50 per frame until within 200 units, then 10 per frame until within
        // 10; both phases end if this object is deactivated.
        while ( Mathf.Abs(draggablePages.transform.localPosition.y - targetPos.y) > 200f && gameObject.activeInHierarchy)
        {
            draggablePages.MoveRelative(moveDir * speed);
            yield return null;
        }

        float slowlySpeed = speed / 5;
        while (Mathf.Abs(draggablePages.transform.localPosition.y - targetPos.y ) > 10f && gameObject.activeInHierarchy)
        {
            draggablePages.MoveRelative(moveDir * slowlySpeed);
            yield return null;
        }
        draggablePages.enableDrag = true;
    }
    bool IsTheBottom()
    {
        return curIndex >= maxCount;
    }
    bool IsTheTop()
    {
        return curIndex <= 0;
    }

    bool PositionListExsit()
    {
        return (list_positions != null) && (list_positions.Count != 0);
    }

    void ResetChildePosition()
    {
        if (mChildes == null)
             return;
        // With a UITable, the table lays the items out; otherwise they stack at y = -(i *
        // itemSize), so itemSize 80 puts item 2 at -160, ignoring SetItemOffset shifts.
        if (table != null)
        {
            table.repositionNow = true;
        }
        else
        {
            Vector3 t = Vector3.zero;
            for (int i = 0; i < mChildes.Count; i++)
            {
                t = mChildes[i].localPosition;
                t.y = -(i * itemSize);
                mChildes[i].localPosition = t;
            }
        }
        SetScrollBarValue(0.0f);
    }
}
