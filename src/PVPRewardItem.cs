/*
 * One reward tier. Setting data runs updateContents, which normalizes the ArenaRewardVO, hides all
 * pooled objects, and shows either the might header or the rank header. It then lays out cards
 * followed by extra and equipment items in a grid of COL columns. Finally it sizes the background,
 * the collider and the splicer to the height used. Card and ItemObj instances are kept in lists
 * and reused across updates, and new ones are created only when more are needed. Click handlers
 * open the card browser, the inventory or a help tooltip.
 */
using UnityEngine;
using PrivetorLab.Core;
using PrideRo;
using System;
using System.Collections.Generic;

public class PVPRewardItem : PVPBaseItem
{
	public GameObject backGround;
	
	public Card card_Prefab;
	
	/// <summary>
	/// Cards use this z value. Items sit one unit lower, at item_ZIndex - 1.
	/// </summary>
	public float item_ZIndex = -20f;
	
	public ItemObj item_Prefab;

	public GameObject go_might;

	public GameObject go_rank;

	public GameObject go_here;

    public GameObject go_splicer;

	public UILabel lb_rankTip;

	public UILabel lb_might_num;

	public UILabel lb_might_name;

	public UILabel lb_giftbox_tip;

	public UIImageButton btn_giftbox;

	/// <summary>
	/// startX and startY are the grid origin. dX and dY are the column and row steps, and each new
	/// row moves y down by dY.
	/// </summary>
	public int startX;

	public int startY;

	public int dX;

	public int dY;
	public int COL = 3;

	public float cardZoom = 0.9f;
	public float cardCenterOffsetX = 80f;
	public float cardCenterOffsetY = -100f;

	public GameObject rewardCon;
	
	public float itemCenterOffsetX;
	public float itemCenterOffsetY;

	public bool bHasHelp = false;
	public string helpStringKey = null;
	public GameObject go_help;

	/// <summary>
	/// These lists grow but never shrink. ResetItemEnable hides the unused entries.
	/// </summary>
	private List<Card> cardObjList;
	
	private List<ItemObj> itemObjList;

	void Awake ()
	{
		cardObjList = new List<Card>();
		itemObjList = new List<ItemObj>();
	}

	private void ResetItemEnable()
	{
		for (int i = 0, iMax = cardObjList.Count; i < iMax; i++)
		{
			cardObjList[i].gameObject.SetActive(false);
		}
		
		
		for (int i = 0, iMax = itemObjList.Count; i < iMax; i++)
		{
			itemObjList[i].gameObject.SetActive(false);
		}
	}
	
	protected override void updateContents (object _data)
	{
		base.updateContents (_data);

		var vo = _data as ArenaRewardVO;
		if (vo == null) {
			return;
		}
		vo.fixData();
		
		ResetItemEnable ();
		
		// The might header is used when points > 0 and go_might exists. Otherwise the rank header
		// is used, if go_rank exists.
		if (vo.points > 0 && go_might != null) {

			SetHeaderMight (vo);

		} else if (go_rank != null) {
			
			SetHeaderRank (vo);
			
		}
		
		int x = startX;
		// y starts one row above startY because the first cell subtracts dY.
		float y = startY + dY;
		
		// j counts cells across both cards and items, so items continue the same grid. With COL 3
		// and 2 cards, the first item takes the third column of the first row.
		int j = -1;

		if (vo.card != null) {
			RewardCardVO card = null;
			Card c;

			int itemsCount = cardObjList.Count;
			for (int i =0, iMax = vo.card.Length; i < iMax; i++) {
				card = vo.card [i];
				j ++;
				
				// Every COL cells, x goes back to startX and y drops by dY. With startY 0 and dY
				// 100, the first row is at y 0 and the second at -100.
				if (j % COL == 0) {
					x = startX;
					y -= dY;
				}

				// The pool index follows i, so card i reuses pooled card i when it exists.
				if(i >= itemsCount)
				{
					cardObjList.Add(Instantiate(card_Prefab) as Card);
				}
				
				c = cardObjList[i];
				c.gameObject.SetActive(true);
				c.transform.parent = rewardCon.transform;
				
				c.SetContent (card);
				if (c.lb_num != null)
				{
					c.lb_num.text = "x" + card.count;
				}
				
				c.transform.localScale = new Vector3 (cardZoom, cardZoom, 1f);
				c.transform.localPosition = new Vector3 (x + cardCenterOffsetX, y + cardCenterOffsetY, item_ZIndex);
				
				// The click handler is attached only to cards that have a BoxCollider.
				var box = c.GetComponent<BoxCollider> ();
				if (box != null) {
					c.clickHandler += OnCardClick;
				}
				
				x += dX;
			}
		}

        if (vo.extra != null || vo.equipment != null)
        {
			
			RewardItemVO item = null;
			ItemObj o;

			int itemsCount = itemObjList.Count;

			int count1 = (vo.extra != null ? vo.extra.Length : 0);
			int count2 = (vo.equipment != null ? vo.equipment.Length : 0);


			// Extras come first, then equipment, so one loop places both.
			RewardItemVO[] items = new RewardItemVO[count1 + count2];
			if(count1 > 0)
			{
				vo.extra.CopyTo(items, 0);
			}
			if(count2 > 0)
			{
				vo.equipment.CopyTo(items, count1);
			}

            for (int i = 0, iMax = items.Length; i < iMax; i++)
            {
                item = items[i];
                j++;

                if (j % COL == 0)
                {
                    x = startX;
                    y -= dY;
                }

                if(i >= itemsCount)
                {
                    itemObjList.Add(Instantiate(item_Prefab) as ItemObj);
                }
                o = itemObjList[i];
                o.gameObject.SetActive(true);
                o.transform.parent = rewardCon.transform;
                o.transform.localScale = Vector3.one;
                o.transform.localPosition = new Vector3(x + itemCenterOffsetX, y + itemCenterOffsetY, item_ZIndex - 1f);

                o.SetContent(item);

                x += dX;
            }
        }

		// Moves one more row down plus a 20 unit margin. With 4 cells, COL 3, startY 0 and dY 100,
		// the last row is at -100, so y becomes -220 and the background height becomes 220. With
		// no cells, y ends at startY - 20.
		y = y - dY;
		y -= 20f;

		var backScale = backGround.transform.localScale;
		backScale.y = - y;
		backGround.transform.localScale = backScale;

		// The collider spans from 0 down to y. Its center is y / 2 and its size is -y, after
		// shifting by the background's position and another 40.
		y = y + backGround.transform.localPosition.y;
		y -= 40;

		var box2 = GetComponent<BoxCollider> ();
		
		if (box2 != null) {
			var center = box2.center;
			center.y = y / 2f;
			box2.center = center;

			var size = box2.size;
			size.y = -y;
			box2.size = size;
		}

        if(go_splicer != null)
        {
            var pos = go_splicer.transform.localPosition;
            // The splicer moves to the bottom edge that was just computed.
            pos.y = y;

            go_splicer.transform.localPosition = pos;
        }
	}

	private void SetHeaderMight (ArenaRewardVO data)
	{

		_showHead ("might");

		Utils.SetLabel (lb_might_num, data.points);
		Utils.SetLabel (lb_might_name, data.ratingName);

		var sprite = btn_giftbox.GetComponentInChildren<UISprite>();
		var lb = btn_giftbox.GetComponentInChildren<UILabel>();

		// When collected, the gift box is enabled with its normal sprite and the deliver tip.
		// Otherwise it is dimmed to 0.2 alpha with its collider off, and the tip comes from
		// keyMoreTip, or is empty if there is none.
		if (data.bCollected) {

			Utils.SetLabel (lb_giftbox_tip, DataStr.getString ("Arena.deliver"));
			sprite.spriteName = btn_giftbox.normalSprite;
			
			sprite.alpha = 1f;
			btn_giftbox.collider.enabled = true;
			lb.color = Color.white;
			
		} else {
			Utils.SetLabel (lb_giftbox_tip, string.IsNullOrEmpty (data.keyMoreTip) ? string.Empty : DataStr.getString (data.keyMoreTip));

			
			sprite.spriteName = btn_giftbox.pressedSprite;

			sprite.alpha = 0.2f;
			btn_giftbox.collider.enabled = false;
			lb.color = Color.gray;
		}
	}

	private void SetHeaderRank (ArenaRewardVO data)
	{

		_showHead ("rank");

		string s = DataStr.getString ("Arena.rankReq", data.lowRank, data.highRank);
		Utils.SetLabel (lb_rankTip, s);
		
		go_here.SetActive (data.bRankHere);

		if (go_help != null) {
			// The help icon shows only when the player's rank is not in this tier and bHasHelp is
			// set.
			go_help.SetActive (!data.bRankHere && bHasHelp);
		}
	}

	private void _showHead (string tag)
	{
		// Any tag other than "might" shows the rank header.
		bool bMight = tag == "might";
		if (go_might != null) {
			go_might.SetActive (bMight);
		}
		if (go_rank != null) {
			go_rank.SetActive (!bMight);
		}
	}
	
	/// <summary>
	/// go_help must be assigned here; unlike elsewhere, it is not checked for null.
	/// </summary>
	public void ShowHelp (bool bShow)
	{
		go_help.SetActive (bShow);
	}
	
	public void OnGiftBoxClick ()
	{
		// Closes the reward dialog before opening the inventory with argument 2.
		ApplicationFacade.Instance.SendNotification ("pvp_close_reward_dialog");

		ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy ("ItemProxy") as ItemProxy;
		itemProxy.OpenInventory (2);
	}
	
	public void OnCardClick (object sender, SimpleEventArgs args)
	{
		// Only DeckItemVO data opens the card browser.
		var card = args.data as DeckItemVO;
		if (card != null) {
			ApplicationFacade.Instance.SendNotification ("showCardBrowser", card);
		}
	}

	public void OnHelpClick ()
	{
		// Nothing shows when the key is empty. The tooltip appears 25 units to the right of the
		// help icon.
		if (!string.IsNullOrEmpty (helpStringKey)) {
			var pos = new Vector3(25f, 0f, 0f);
			MainContainer.ShowTooltip (DataStr.getString (helpStringKey), go_help.transform, pos);
		}
	}
}
