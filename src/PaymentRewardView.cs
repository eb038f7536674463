/*
 * Pages a reward list through UIDraggablePages. SetContent computes the page count and passes
 * CreatePageView and SetPageContent as callbacks. These instantiate PaymentRewardPage objects and
 * give each page its MAX_COUNT-sized slice of data.
 */
using UnityEngine;
using System;

public class PaymentRewardView : MonoBehaviour {
	public UIDraggablePages draggablePages;
	public PaymentRewardPage prefabPage;

	OfferRewardItem[] data;
	public float pagesPadding = 10;

	public void SetContent(OfferRewardItem[] rewards)
	{
		// A null list is treated as empty, which still yields one blank page.
		data = rewards ?? new OfferRewardItem[0];
		// Ceiling of the length divided by MAX_COUNT, with a minimum of 1: 0 or 4 rewards give 1
		// page, and 5 give 2.
		int pages = Mathf.Max(1, (data.Length - 1) / PaymentRewardPage.MAX_COUNT + 1);
		int currentPage = 0;
		
		
		// The page size comes from the prefab's BoxCollider, plus pagesPadding on y.
		Vector3 viewSize = (prefabPage.collider as BoxCollider).size;
		viewSize.y += pagesPadding;
		draggablePages.InitPage(pages, viewSize, 3, CreatePageView, 
		                        SetPageContent, null, 8, true);
		draggablePages.SetCurrentPage(currentPage);
	}
	
	bool CreatePageView(int pageIdx, ref GameObject pageViewObj)
	{
		// Leaves an existing page object untouched and returns false; returns true only when a new
		// page is instantiated.
		if (pageViewObj != null) return false;
		
		PaymentRewardPage page = UnityEngine.Object.Instantiate(prefabPage) as PaymentRewardPage;
		pageViewObj = page.gameObject;
		return true;
	}
	
	void SetPageContent(int pageIdx, ref GameObject pageViewObj, bool isCrtPage)
	{
		if (pageViewObj == null)
			return;
		
		PaymentRewardPage listPage = pageViewObj.GetComponent<PaymentRewardPage>();
		if (listPage != null)
		{
			listPage.SetContent(data, pageIdx *  PaymentRewardPage.MAX_COUNT);
		}
		
	}
}
