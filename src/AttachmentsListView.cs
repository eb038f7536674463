/*
 * Shows a scrolling list of attachments in a clipped NGUI panel, creating at most six item views
 * and reusing them as the panel scrolls. SetContent must run first: it stores the data, hooks the
 * drag-finished and receive-all callbacks, and stacks views downward one ITEM_HEIGHT apart. Each
 * frame, Update turns the panel's y offset into a range of data rows, hides views that left that
 * range and fills hidden ones with rows that entered it. When a drag ends the panel snaps to a
 * whole-row offset. Receive-all goes through the inbox proxy, and the reply marks every view and
 * data entry received.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 物品列表
/// </summary>
public class AttachmentsListView : MonoBehaviour
{
	/// <summary>
	/// Row pitch in local units, used both to place views and to turn a panel y offset into a row
	/// index.
	/// </summary>
	private const int ITEM_HEIGHT = 112;
	public UIPanel ClipPanel;
	public UITable ItemsRoot;
	public GameObject ItemPrefab;
	public UIImageButton ReceiveAllTrigger;
	public GameObject ItemsRootObj;	

	/// <summary>
	/// Data given to SetContent; the per-frame update does nothing while this is null.
	/// </summary>
	private AttachmentsVO BackupData = null;
	private int ItemsDataNumber = 0;
	/// <summary>
	/// Pool of item views; the visible ones sit at the front, top to bottom, up to
	/// LastVisibleIdxOfList, and hidden ones follow.
	/// </summary>
	private List<AttachmentItemView>  ItemsViewList = new List<AttachmentItemView>();
	
	/// <summary>
	/// Data rows currently shown at the top and bottom of the window.
	/// </summary>
	private int CurrentTopVisibleItemIndexOfData = 0;
	private int CurrentBottomVisibleItemIndexOfData = 0;
	/// <summary>
	/// Position in ItemsViewList of the bottom visible view.
	/// </summary>
	private int LastVisibleIdxOfList = 0;	
	private float ClipHeight = 0;	

	// Use this for initialization
	void Start () {
	}
	
	void OnPanelDragFinished()
	{
		LimitInClipPanel();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateActiveItems2();
	}
	
	public void SetContent(AttachmentsVO content)
	{
		BackupData = content;

		UIDraggablePanel ctl = ClipPanel.gameObject.GetComponent<UIDraggablePanel>();
		ctl.onDragFinished = OnPanelDragFinished;
		// The w component of the clip range is the window height.
		ClipHeight = ClipPanel.clipRange.w;
		
		UIEventListener.Get(ReceiveAllTrigger.gameObject).onClick = OnReceiveAllClicked;
		
		int num = content.Attachments.Length;
		ItemsDataNumber = num;
		// Views are capped at six; with 10 attachments only 6 views exist and rows 6 to 9 are
		// shown by reusing them.
		int showNum = (int)Mathf.Min(num, 6);
		
		for (int i = 0; i < showNum; i++)
		{			
			AddItem2(content.Attachments[i]);
		}
		
		
		CurrentTopVisibleItemIndexOfData = 0;
		// With no data this stays 0 rather than -1; the update exits early anyway because
		// ItemsDataNumber is 0.
		CurrentBottomVisibleItemIndexOfData = (int)Mathf.Max(showNum - 1, 0);
		LastVisibleIdxOfList = CurrentBottomVisibleItemIndexOfData;
		
		if(num == 0)
		{
			ReceiveAllTrigger.isEnabled = false;
		}
	}
	
	
	
	/// <summary>
	/// Snaps the panel after a drag: above the first row it goes back to 0, past the last row it
	/// aligns the last rows to the bottom, otherwise it rounds y toward zero to a row boundary.
	/// </summary>
	void LimitInClipPanel()
	{
		Vector3 pos = ClipPanel.gameObject.transform.localPosition;
		float y = pos.y;
		
		int curTopShowIdx = 0;
		int curBottomShowIdx = 0;
		
		CalcVisibleItemIndex(y, ref curTopShowIdx, ref curBottomShowIdx);
				
		float needMove;
		
		if(curTopShowIdx < 0)
		{
			needMove = 0f;
		}
		else if (curBottomShowIdx >= ItemsDataNumber)
		{
			// Example with 10 rows and a 448 window at y=800: top 7, bottom 11, lack 10-(11-7)=6,
			// so the panel moves to 672.
			int lack = ItemsDataNumber - (curBottomShowIdx - curTopShowIdx);
			// The window spans more rows than exist, so the list is pinned to the top.
			if (lack < 0)
			{
				needMove = 0f;	
			}
			else
			{
				needMove = lack * ITEM_HEIGHT;
			}
		}
		else
		{
			// The cast truncates, so y=250 snaps to 2*112=224.
			needMove = ((int)(y / ITEM_HEIGHT)) * ITEM_HEIGHT;
		}
		
		UIDraggablePanel ctl = ClipPanel.gameObject.GetComponent<UIDraggablePanel>();
		// Stops any running spring so it does not pull against the move below.
		ctl.DisableSpring();
		// The move is relative, so subtracting the current y lands the panel exactly on needMove.
		ctl.MoveRelative(new Vector3(0, needMove - pos.y, 0));
	}
	

	
	void CalcVisibleItemIndex(float y, ref int topIdx, ref int botIdx)
	{
		topIdx = botIdx = 0;
		
		float botY = y + ClipHeight;
		
		// Truncation toward zero means y from -111 to 0 still gives row 0; with y=0 and a 448
		// window the rows are 0 to 4.
		topIdx = (int)(y / ITEM_HEIGHT);				
		botIdx = (int)(botY / ITEM_HEIGHT);
	}
	
	/// <summary>
	/// Returns the first pooled view whose object is inactive, or null when every view is in use.
	/// </summary>
	AttachmentItemView GetInvisibleItem()
	{
		for (int i = 0; i < ItemsViewList.Count; i++)
		{
			if (!ItemsViewList[i].gameObject.activeInHierarchy)
			{
				return ItemsViewList[i];
			}
		}
		
		return null;
	}
	
	void UpdateActiveItems2()
	{

		// Also guards the ItemsViewList[0] read below, which would throw on an empty pool.
		if (BackupData == null || ItemsDataNumber == 0 || ItemsViewList.Count == 0)
			return;

		Vector3 clipPos = ClipPanel.transform.localPosition;
		float y = clipPos.y;
		
		int curTopShowIdx = 0;
		int curBottomShowIdx = 0;


		CalcVisibleItemIndex(y, ref curTopShowIdx, ref curBottomShowIdx);

		int totalVisibleNum = ItemsDataNumber;
		if (curTopShowIdx < 0)
		{
			curTopShowIdx = 0;
		}
		else if (curTopShowIdx >= totalVisibleNum)
		{
			curTopShowIdx = totalVisibleNum - 1;
		}
				
		if (curBottomShowIdx >= totalVisibleNum)
		{
			curBottomShowIdx = totalVisibleNum - 1;
		}
		else if (curBottomShowIdx < 0)
		{
			curBottomShowIdx = 0;
		}		
				
		Vector3 itemPos;
		// 隐藏
		while (curTopShowIdx > CurrentTopVisibleItemIndexOfData)
		{			
			// Scrolling down: the top view is hidden and moved to the end of the pool, so the
			// visible block shifts up one slot.
			AttachmentItemView toInvisibleItem = ItemsViewList[0];
			toInvisibleItem.SetActive(false);
			toInvisibleItem.gameObject.SetActive(false);
			int oldIdx = ItemsViewList.IndexOf(toInvisibleItem);
			
			// Appending first is fine because oldIdx is 0, so the removal drops the original front
			// entry.
			ItemsViewList.Add(toInvisibleItem);
			ItemsViewList.RemoveAt(oldIdx);			
			
			LastVisibleIdxOfList--;
			CurrentTopVisibleItemIndexOfData++;
		}	
		

		while (curBottomShowIdx < CurrentBottomVisibleItemIndexOfData)
		{
			// Scrolling up: the bottom visible view is hidden in place, right after the visible
			// block.
			AttachmentItemView toInvisibleItem = ItemsViewList[LastVisibleIdxOfList];
			toInvisibleItem.SetActive(false);
			toInvisibleItem.gameObject.SetActive(false);
			LastVisibleIdxOfList--;
			CurrentBottomVisibleItemIndexOfData--;
		}
		
		// New top rows are placed one ITEM_HEIGHT above the current first view.
		itemPos = ItemsViewList[0].transform.localPosition;
		// 显示
		while (curTopShowIdx < CurrentTopVisibleItemIndexOfData)
		{
			
			AttachmentItemView toShowItem = GetInvisibleItem();
			if (toShowItem == null)
			{
				// With no free view the loop stops and the remaining rows are retried next frame.
				break;
			}

			// The counter moves first so the view receives the row just above the old top.
			CurrentTopVisibleItemIndexOfData--;
			
			toShowItem.gameObject.SetActive(true);
			AttachmentData data = BackupData.Attachments[CurrentTopVisibleItemIndexOfData];
			toShowItem.SetContent(data);
			
			itemPos.y += ITEM_HEIGHT;
			toShowItem.transform.localPosition = itemPos;					
			
			int oldIdx = ItemsViewList.IndexOf(toShowItem);
			ItemsViewList.Insert(0, toShowItem);
			// Insert shifted the old entry one place right, hence oldIdx + 1.
			ItemsViewList.RemoveAt(oldIdx + 1);
			
			LastVisibleIdxOfList++;
		}
		

		// The hide loops can leave this at -1, so it is clamped before being used as an index.
		if (LastVisibleIdxOfList < 0)
		{
			LastVisibleIdxOfList = 0;
		}
		else if (LastVisibleIdxOfList >= ItemsViewList.Count)
		{
			LastVisibleIdxOfList = ItemsViewList.Count - 1;
		}
		itemPos = ItemsViewList[LastVisibleIdxOfList].transform.localPosition;
		while (curBottomShowIdx > CurrentBottomVisibleItemIndexOfData)
		{
			
			AttachmentItemView toShowItem = GetInvisibleItem();
			if (toShowItem == null)
			{
				break;
			}			
			
			CurrentBottomVisibleItemIndexOfData++;
			
			toShowItem.gameObject.SetActive(true);
			AttachmentData data = BackupData.Attachments[CurrentBottomVisibleItemIndexOfData];
			toShowItem.SetContent(data);
			
			// Each new bottom row goes one ITEM_HEIGHT below the previous bottom view.
			itemPos.y -= ITEM_HEIGHT;
			toShowItem.transform.localPosition = itemPos;					
			
			LastVisibleIdxOfList++;
		}			
	}
	
	/// <summary>
	/// Toggles ItemsRoot children on and off by data row, with one child per row, instead of
	/// reusing views.
	/// </summary>
	void UpdateActiveItems()
	{
		Vector3 clipPos = ClipPanel.transform.localPosition;
		float y = clipPos.y;
		
		int curTopShowIdx = 0;
		int curBottomShowIdx = 0;
		
		CalcVisibleItemIndex(y, ref curTopShowIdx, ref curBottomShowIdx);
		
		bool tmp = ItemsRoot.hideInactive;
		// Cleared briefly so the children list also includes inactive items, then restored.
		ItemsRoot.hideInactive = false;
		List<Transform> items = ItemsRoot.children;
		ItemsRoot.hideInactive = tmp;
		
		int totalItemNum = items.Count;
		if (totalItemNum <= 0)
		{
			return;
		}		
		
		if (curTopShowIdx < 0)
		{
			curTopShowIdx = 0;
		}
				
		if (curBottomShowIdx >= totalItemNum)
		{
			curBottomShowIdx = totalItemNum - 1;
		}
				
		
		// 隐藏
		while (curTopShowIdx > CurrentTopVisibleItemIndexOfData)
		{			
			items[CurrentTopVisibleItemIndexOfData].gameObject.SetActive(false);
			AttachmentItemView itemView = items[CurrentTopVisibleItemIndexOfData].GetComponent<AttachmentItemView> ();
			if (itemView != null)
			{
				itemView.SetActive(false);
			}
			CurrentTopVisibleItemIndexOfData++;
		}
		
		while (curBottomShowIdx < CurrentBottomVisibleItemIndexOfData)
		{			
			items[CurrentBottomVisibleItemIndexOfData].gameObject.SetActive(false);
			AttachmentItemView itemView = items[CurrentBottomVisibleItemIndexOfData].GetComponent<AttachmentItemView> ();
			if (itemView != null)
			{
				itemView.SetActive(false);
			}
			CurrentBottomVisibleItemIndexOfData--;
		}
		
		// 显示
		while (curTopShowIdx < CurrentTopVisibleItemIndexOfData)
		{			
			CurrentTopVisibleItemIndexOfData--;
			
			items[CurrentTopVisibleItemIndexOfData].gameObject.SetActive(true);
			AttachmentItemView itemView = items[CurrentTopVisibleItemIndexOfData].GetComponent<AttachmentItemView> ();
			if (itemView != null)
			{
				itemView.SetActive(true);
			}
		}		
		
		while (curBottomShowIdx > CurrentBottomVisibleItemIndexOfData)
		{
			CurrentBottomVisibleItemIndexOfData++;
			
			items[CurrentBottomVisibleItemIndexOfData].gameObject.SetActive(true);
			AttachmentItemView itemView = items[CurrentBottomVisibleItemIndexOfData].GetComponent<AttachmentItemView> ();
			if (itemView != null)
			{
				itemView.SetActive(true);
			}			
		}			
	}
	
	void AddItem(AttachmentData data)
	{
		GameObject gObj = GameObject.Instantiate(ItemPrefab) as GameObject;
		gObj.transform.parent = ItemsRoot.transform;
		gObj.transform.localPosition = Vector3.zero;
		gObj.transform.localScale = Vector3.one;
		AttachmentItemView itemView = gObj.GetComponent<AttachmentItemView>();
		itemView.SetContent(data);		
	}
	
	/// <summary>
	/// The first view goes at y=0 and each later one ITEM_HEIGHT below the last, so the third sits
	/// at -224.
	/// </summary>
	void AddItem2(AttachmentData data)
	{
		GameObject gObj = GameObject.Instantiate(ItemPrefab) as GameObject;		
		gObj.transform.parent = ItemsRootObj.transform;
				
		if (ItemsViewList.Count == 0)
		{
			gObj.transform.localPosition = Vector3.zero;
		}
		else
		{
			gObj.transform.localPosition = new Vector3(0, ItemsViewList[ItemsViewList.Count - 1].transform.localPosition.y - ITEM_HEIGHT, 0);
		}
		
		gObj.transform.localScale = Vector3.one;

		AttachmentItemView itemView = gObj.GetComponent<AttachmentItemView>();
		itemView.SetContent(data);	
		
		ItemsViewList.Add(itemView);
	}
	
	private void OnReceiveAllClicked(GameObject obj)
	{
		// Only sends the request; the views change when OnReceiveAllReply runs.
		InboxProxy proxy = ApplicationFacade.Instance.RetrieveProxy("InboxProxy") as InboxProxy;
		proxy.ReceiveAllAttachments();
	}
	
	public void OnReceiveAllReply()
	{
		// Inactive children are included so hidden pooled views are marked too.
		ItemsRoot.hideInactive = false;
		
		List<Transform> items = ItemsRoot.children;
		foreach (Transform item in items)
		{
			AttachmentItemView view = item.gameObject.GetComponent<AttachmentItemView> ();
			if (view != null)
			{
				view.SetReceived();
			}
		}
		
		// The data flags are set as well, so rows shown later carry the received state.
		for(int i = 0; i < BackupData.Attachments.Length; i++)
		{
			BackupData.Attachments[i].bReceived = true;
		}
		
		ReceiveAllTrigger.isEnabled = false;
	}
}
