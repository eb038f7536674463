/*
 * Shows the rows of one fight result and a reward item. Both Show methods share one pool of four
 * row items, created on first use under itemRoot, and differ in how many rows they fill, their
 * spacing and their header labels. SetDummyItems starts a tween and a coroutine that reveals the
 * item and, after a pause, reports AC_CLOSE_DUMMY_ITEM to actionHandler, which the mediator turns
 * into a close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using PrivetorLab.Core;
using PrideRo;

public class PVPResultViewNew : MonoBehaviour {

	public const string AC_CLOSE_DUMMY_ITEM = "ac_close_dummy_item";

	public PvpResultItem itemPrefab;
	
	private List<PvpResultItem> mList;
	public UILabel lb_totalMight;
	public UITexture ut_dummyItem;
	public UILabel lb_dummyItem;
	public GameObject go_dummyItem;

	public GameObject itemRoot;
	public TweenColor aniDummy;
	public IActionHandler actionHandler;
	public UILabel lb_title;
	public UILabel lb_total;
	public UISprite sp_PVPP;
	public UILabel lb_PVPP;
	public PVPMode pvpMode;
	void Awake()
	{

	}

	void OnDisable()
	{
		// Releases the reward texture loaded by SetDummyItems whenever the view is hidden.
		TextureHelper.UnloadTexture(ut_dummyItem);
	}

	public void ShowContent(PVPResultVO vo, PVPMode mode = PVPMode.PVP_ARENA)
	{
		pvpMode = mode;
		int maxNoOfResult = 4;
		// Arena fills 4 rows and other modes 2; the remaining pooled rows are hidden.
		int noOfResult = mode == PVPMode.PVP_ARENA ? 4 : 2;

		if(vo == null)
		{
			return;
		}
		
		if(pvpMode == PVPMode.PVP_ARENA)
		{
			sp_PVPP.spriteName = "common_might";
			sp_PVPP.MakePixelPerfect();
		}
		
		if(mList == null)
		{
			mList = new List<PvpResultItem>();
			for(int i=0; i< maxNoOfResult; i++)
			{
				PvpResultItem item = GameObject.Instantiate(itemPrefab) as PvpResultItem;
				item.transform.parent = itemRoot.transform;
				item.transform.localPosition = new Vector3(0, -i*100, -1);
				item.transform.localScale = Vector3.one;
				
				mList.Add(item); 
			}
		}
		
		for(int i=0; i< maxNoOfResult; i++)
		{
			if(i < noOfResult)
			{
				mList[i].SetContent(vo.thirdResult[i], vo.winner=="self", mode);
				mList[i].gameObject.SetActive(true);
				// Position is reapplied on each call because the pool is shared with
				// ShowCastleSiegeResuleContent, which spaces rows 120 apart instead of 100: row 2
				// sits at y -200 here but -240 there.
				mList[i].transform.localPosition = new Vector3(0, -i*100, -1);
			}
			else
			{
				mList[i].gameObject.SetActive(false);
			}
		}
		
		// The entry just after the shown rows holds the total, so thirdResult needs at least
		// noOfResult + 1 entries: 5 for arena, 3 otherwise.
		Utils.SetLabel(lb_totalMight, vo.thirdResult[noOfResult].point);
	}
	
	public void ShowCastleSiegeResuleContent(PVPResultVO vo, PVPMode mode = PVPMode.PVP_CASTLE_MARCHING_ENCOUNTER)
	{
		pvpMode = mode;
		int maxNoOfResult = 4;
		int noOfResult = 2;

		
		if(vo == null)
		{
			return;
		}
		
		Utils.SetLabel(lb_title,DataStr.getString("castle.fight.title"));
		Utils.SetLabel(lb_total,DataStr.getString("castle.term.totalPvpp"));
		lb_PVPP.gameObject.SetActive(false);
		sp_PVPP.spriteName = "castle_pvp_point";
		sp_PVPP.MakePixelPerfect();
		
		if(mList == null)
		{
			mList = new List<PvpResultItem>();
			for(int i=0; i< maxNoOfResult; i++)
			{
				PvpResultItem item = GameObject.Instantiate(itemPrefab) as PvpResultItem;
				item.transform.parent = itemRoot.transform;
				item.transform.localPosition = new Vector3(0, -i*120, -1);
				item.transform.localScale = Vector3.one;
				
				mList.Add(item); 
			}
		}
		
		for(int i=0; i< maxNoOfResult; i++)
		{
			if(i < noOfResult)
			{
				mList[i].SetContent(vo.thirdResult[i], vo.winner=="self", mode);
				mList[i].gameObject.SetActive(true);
				mList[i].transform.localPosition = new Vector3(0, -i*120, -1);
			}
			else
			{
				mList[i].gameObject.SetActive(false);
			}
		}
		
		Utils.SetLabel(lb_totalMight, vo.thirdResult[noOfResult].point);
	}

	public void SetDummyItems(PVPResultVO data)
	{
		if(data.specialItems!=null)
		{
			go_dummyItem.SetActive(true);
			int itemID = data.specialItems.itemId;

			TextureHelper.SetTexture(ut_dummyItem, TextureManager.Instance.GetItem(itemID.ToString()), false);
			Utils.SetLabel(lb_dummyItem, DataStr.getString("dummyitem.received."+itemID, data.specialItems.points));

			// Texture and label stay hidden while the tween plays, and AutoHideDummy shows them
			// after 0.5 seconds.
			ut_dummyItem.gameObject.SetActive(false);
			lb_dummyItem.gameObject.SetActive(false);

			aniDummy.ResetToBegin();
			aniDummy.Play(true);

			StartCoroutine(AutoHideDummy());
		}
	}

	public IEnumerator AutoHideDummy()
	{
		yield return new WaitForSeconds(0.5f);

		ut_dummyItem.gameObject.SetActive(true);
		lb_dummyItem.gameObject.SetActive(true);
		
		yield return new WaitForSeconds(2f);
		// The close is only sent if the view is still active 2.5 seconds after SetDummyItems
		// started the coroutine.
		if(gameObject.activeSelf)
		{
			OnDummyItemClick();
		}
	}

	public void HideDummyItems()
	{
		go_dummyItem.SetActive(false);
	}

	public void OnHomeClick()
	{
		ApplicationFacade.Instance.SendNotification("menu_option_go_home");
	}

	public void OnDummyItemClick()
	{
		actionHandler.handleAction(AC_CLOSE_DUMMY_ITEM, null, this);
	}
	
	public void JumpPage()
	{
		// Invoke finds DelayPop by name, so renaming that method stops the delayed close without a
		// compile error.
		Invoke("DelayPop",1f);
	}
	
	private void DelayPop()
	{
		actionHandler.handleAction(AC_CLOSE_DUMMY_ITEM, null, this);
	}
}
