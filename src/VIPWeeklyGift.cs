/*
 * Shows the weekly VIP gift packs in a horizontally scrolling list with a claim button. SetContent
 * instantiates one pack view per non-null pack and enables claiming only when some unclaimed pack
 * is at or below the player's VIP level and VIP time remains. It then starts ScrollToProperLevel
 * to bring the pack for the player's level into view; OnClaim is ignored while that scroll runs.
 * OnClaimed marks each pack view the player's level reaches, and ClearContent destroys the views
 * before a new fill.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PrideRo;

public class VIPWeeklyGift : MonoBehaviour
{
	public UITable PacksRoot;
	
	public GameObject PackPrefab;
	
	public UIDraggablePanel DraggablePanel;
	
	public UILabel EndTime;
	
	public UIImageButton ClaimTrigger;
	
	private List<GameObject> GiftItems;
	
	public static bool isShowedMouthGiftAnima = false;
	
	/// <summary>
	/// False while ScrollToProperLevel is moving the list; OnClaim does nothing until it is true
	/// again.
	/// </summary>
	private bool isDoneScroll = true;
	
	void Start()
	{
		UIEventListener.Get(ClaimTrigger.gameObject).onClick = OnClaim;
	}
	
	void Update()
	{

	}
	
	public void SetContent(VIPGiftPacksData weeklyGift)
	{
		bool flag = false;
		int num = 0;
		PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
		int num2 = 0;
		if (weeklyGift != null && weeklyGift.Packs != null)
		{
			num = weeklyGift.Packs.Length;
			for (int i = 0; i < num; i++)
			{
				VIPGiftPackData vIPGiftPackData = weeklyGift.Packs[i];
				if (vIPGiftPackData != null)
				{
					GameObject gameObject = UnityEngine.Object.Instantiate(PackPrefab) as GameObject;
					gameObject.transform.parent = PacksRoot.transform;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					if (GiftItems == null)
					{
						GiftItems = new List<GameObject>();
					}
					GiftItems.Add(gameObject);
					VIPWeeklyGiftPack component = gameObject.GetComponent<VIPWeeklyGiftPack>();
					component.SetContent(playerInfo.VIPLV, vIPGiftPackData.LV, vIPGiftPackData.Items, vIPGiftPackData.bClaimed, string.Empty);
					if (!vIPGiftPackData.bClaimed && vIPGiftPackData.LV <= playerInfo.VIPLV)
					{
						flag = true;
					}
					// num2 stays 0 when no pack matches the player's level, so the list then
					// scrolls to the first pack.
					if (playerInfo.VIPLV == vIPGiftPackData.LV)
					{
						num2 = i;
					}
				}
			}
			EndTime.text = Utils.ts2DHM(weeklyGift.LeftTimeInSecs);
		}
		Vector3 localPosition = PacksRoot.gameObject.transform.localPosition;
		// Two or fewer packs sit at y 0, more at y 10.
		if (num <= 2)
		{
			localPosition.y = 0f;
		}
		else
		{
			localPosition.y = 10f;
		}
		PacksRoot.gameObject.transform.localPosition = localPosition;
		PacksRoot.repositionNow = true;
		ClaimTrigger.isEnabled = (flag && playerInfo.VIPLeftSecs > 0L);
		if (num2 >= 0)
		{
			StartCoroutine(ScrollToProperLevel(num2));
		}
	}
	
	/// <summary>
	/// Waits a frame for layout, repositions and resets, then after 0.15 s targets x = -(pack x
	/// minus half its width), clamped between the far limit (panel x plus view width minus scaled
	/// content width) and the panel's current x. The panel then moves left 45 units every 0.05 s,
	/// at most 200 steps, and snaps exactly onto the target.
	/// </summary>
	public IEnumerator ScrollToProperLevel(int index)
	{
		yield return 1;
		PacksRoot.Reposition();
		DraggablePanel.ResetPosition();
		isDoneScroll = false;
		yield return new WaitForSeconds(0.15f);
		Bounds relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(GiftItems[index].transform);
		float distance = -(GiftItems[index].transform.localPosition.x - relativeBounds.extents.x);
		float dragpanelWidth = DraggablePanel.panel.clipRange.z;
		float maxDistance = DraggablePanel.transform.localPosition.x + dragpanelWidth - (NGUIMath.CalculateRelativeWidgetBounds(DraggablePanel.transform).size.x * DraggablePanel.transform.localScale.x);
		float minDistance = DraggablePanel.transform.localPosition.x;
		if (distance <= maxDistance)
		{
			distance = maxDistance;
		}
		if (distance >= minDistance)
		{
			distance = minDistance;
		}
		int num = 0;
		while (num < 200)
		{
			if (DraggablePanel.transform.localPosition.x <= distance)
			{
				isDoneScroll = true;
				DraggablePanel.MoveRelative(new Vector3(distance - DraggablePanel.transform.localPosition.x, 0f, 0f));
				break;
			}
			yield return new WaitForSeconds(0.05f);
			DraggablePanel.MoveRelative(Vector3.left * 45f);
			num++;
		}
	}
	
	/// <summary>
	/// Sends the claim request and disables the button so the request is not sent twice.
	/// </summary>
	private void OnClaim(GameObject obj)
	{
		if (isDoneScroll)
		{
			VIPProxy vIPProxy = ApplicationFacade.Instance.RetrieveProxy("VIPProxy") as VIPProxy;
			vIPProxy.ClaimVIPWeeklyGifts();
			ClaimTrigger.isEnabled = false;
		}
	}
	
	public void OnClaimed()
	{
		PlayerInfo playerInfo = PlayerInfoProxy.GetPlayerInfo();
		for (int i = 0; i < GiftItems.Count; i++)
		{
			VIPWeeklyGiftPack component = GiftItems[i].GetComponent<VIPWeeklyGiftPack>();
			if (component != null)
			{
				component.OnClaimed(playerInfo.VIPLV);
			}
		}
	}
	
	public void ClearContent()
	{
		if (GiftItems != null)
		{
			for (int i = 0; i < GiftItems.Count; i++)
			{
				UnityEngine.Object.DestroyObject(GiftItems[i]);
				GiftItems[i] = null;
			}
			GiftItems.Clear();
		}
		// Zeroing momentum stops the emptied list from drifting on.
		if (DraggablePanel != null)
		{
			DraggablePanel.currentMomentum = Vector2.zero;
		}
	}
}
