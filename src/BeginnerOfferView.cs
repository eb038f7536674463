/*
 * Fills the beginner offer panel from a BeginnerOfferVO. It builds a numbered text list of
 * rewards, a centered row of up to five card and item icons, and an optional gem-rate badge. It
 * then picks a small or large clip range for the scroll area. Buy and close clicks are passed to
 * the action handler, and DoEnable loads the left texture for the given flag.
 */
using PrivetorLab.Core;
using UnityEngine;
using PrideRo;
using System.Collections.Generic;

public class BeginnerOfferView : UIPanel {
	public const string AC_BUY = "ac_buy";
	public const string AC_CLOSE = "ac_close";
	private const int cardshowcount = 5;
	private const int itemshowcount = 5;
	private const int rewardshowcount = 5;
	public IActionHandler actionHandler;

	public CountDownLabel cdTimeLabel;
	public UILabel l_desc;
	public UILabel l_itemName;
	public GameObject gemsRateContainer;
	public UILabel l_gemsRate;
	public OTA_UITexture leftTexutre;
    public UIPanel m_clipPanel;
    public Transform m_bottomrightTrans;
    public Transform m_scrollViewTrans;
    public BoxCollider m_dragCollider;
	public List<CommonReward> m_rewardItems;

    /// <summary>
    /// Both ranges are read as (center x, center y, width, height). They share x and width, and the
    /// large one is 74 units taller with its center 30 lower.
    /// </summary>
    private readonly Vector4 clipRangeSmall = new Vector4(733, -250, 360, 326);
    private readonly Vector4 clipRangeLarge = new Vector4(733, -280, 360, 400);

    public void DoEnable(string otaflag)
	{
        leftTexutre.SetMiscRes(otaflag, true);
	}
	public void DoDisable()
	{

	}

	/// <summary>
	/// Returns the text before the first comma with "x" appended, so "2,5" gives "2x". Null or
	/// empty input returns null, which hides the badge.
	/// </summary>
	private string getGemRateStr(string rateStr)
	{
		if (string.IsNullOrEmpty (rateStr)) {
			return null;
		}
		string str = rateStr.Split (new char[]{','}) [0] + "x";
		return str;
	}
	public void setContent(BeginnerOfferVO bvo)
    {
        m_bottomrightTrans.parent.localPosition = Vector3.zero;
		// Without reward data every icon is hidden, the text is cleared and the small clip range
		// is used.
		if (bvo.reward_new == null) {
			for(int i=0;i<m_rewardItems.Count;i++){
				m_rewardItems[i].gameObject.SetActive(false);
			}
			Utils.SetLabel (l_itemName, string.Empty);
            AjustPanelClippingRange(true);

            return;
		}

		//gemsFactor
		string rateStr = getGemRateStr (bvo.gemsFactor);
		// The item-name label is placed at the badge's y (or the description's y when there is no
		// badge), minus that widget's bounds height times its y scale, plus 10.
		if (rateStr != null) {
			Utils.SetLabel (l_gemsRate, rateStr);
			gemsRateContainer.SetActive (true);
            Vector3 localpos = l_itemName.transform.localPosition;
            float pery = gemsRateContainer.transform.localPosition.y - (NGUIMath.CalculateRelativeWidgetBounds(gemsRateContainer.transform).size.y) * (gemsRateContainer.transform.localScale.y) + 10;
            localpos.y = pery;
            l_itemName.transform.localPosition = localpos;
		} else {
			gemsRateContainer.SetActive (false);
            Vector3 localpos1 = l_itemName.transform.localPosition;
            float pery1 = l_desc.transform.localPosition.y - (NGUIMath.CalculateRelativeWidgetBounds(l_desc.transform).size.y) * (l_desc.transform.localScale.y) + 10;
            localpos1.y = pery1;
            l_itemName.transform.localPosition = localpos1;
		}
        // Line numbers start at 1 and GetRewardIndexString advances them. Currencies come first,
        // and each is listed only when positive.
        int showindex = 1;
		string itemshow = string.Empty;
		if (bvo.reward_new.gems > 0) {
			itemshow += GetRewardIndexString(ref showindex) + DataStr.getString ("vitem.name_3.sub_" + (int)VirtualItem.Type.GEMS) + " x " + bvo.reward_new.gems;
		}
		if (bvo.reward_new.worldgems > 0) {
			itemshow += GetRewardIndexString(ref showindex) + DataStr.getString ("vitem.name_3.sub_" + (int)VirtualItem.Type.WORLD_GEMS) + " x " + bvo.reward_new.worldgems;
		}
		if (bvo.reward_new.gold > 0) {
			itemshow += GetRewardIndexString(ref showindex) + DataStr.getString ("vitem.name_3.sub_" + (int)VirtualItem.Type.GOLD) + " x " + bvo.reward_new.gold;
		}
		if (bvo.reward_new.friendPoint > 0) {
			itemshow += GetRewardIndexString(ref showindex) + DataStr.getString ("vitem.name_3.sub_" + (int)VirtualItem.Type.FRIEND_POINT) + " x " + bvo.reward_new.friendPoint;
		}
		if (bvo.reward_new.EXP > 0) {
			itemshow += GetRewardIndexString(ref showindex) + DataStr.getString ("vitem.name_3.sub_" + (int)VirtualItem.Type.CaptainEXP) + " x " + bvo.reward_new.EXP;
		}

		// At most five cards and five items are counted, then the sum is capped at five. For
		// example, 3 cards and 4 items give 7, capped to 5, so the slots hold 3 cards then 2
		// items.
		int count = ((bvo.reward_new.card == null || bvo.reward_new.card.Length == 0)? 0 : Mathf.Min(cardshowcount,bvo.reward_new.card.Length)) 
					+ ((bvo.reward_new.item == null || bvo.reward_new.item.Length == 0)? 0 : Mathf.Min(itemshowcount,bvo.reward_new.item.Length));
		count = Mathf.Min(count,rewardshowcount);
		QuestRewardNewVO[] rewardlist = new QuestRewardNewVO[count];
		int index = 0;
		if (bvo.reward_new.card != null) {
			int cc = Mathf.Min(cardshowcount,bvo.reward_new.card.Length);
			for (int i = 0; i < cc; i++) {
				if (index < count) {
					rewardlist [index] = new QuestRewardNewVO ();
					rewardlist [index].card = bvo.reward_new.card [i];
					rewardlist [index].count = bvo.reward_new.card [i].count;
				} else {
					break;
				}
				index++;
			}
		}
		if (bvo.reward_new.item != null) {
			int ci = Mathf.Min(itemshowcount,bvo.reward_new.item.Length);
			for (int i = 0; i < ci; i++) {
				if (index < count) {
					rewardlist [index] = new QuestRewardNewVO ();
					rewardlist [index].extra = new RewardItemVO ();
					rewardlist [index].extra.type = (int)RewardItemType.ITEM;
					rewardlist [index].extra.subtype = bvo.reward_new.item [i].itemId;
					rewardlist [index].count = bvo.reward_new.item [i].count;
				} else {
					break;
				}
				index++;
			}
		}
		// Only cards and items that got an icon slot are appended to the text after the
		// currencies.
		for (int i = 0; i < rewardlist.Length; i++) {
			if (rewardlist [i].card != null) {
				itemshow += GetRewardIndexString(ref showindex) + DataStr.getString ("card.name." + rewardlist [i].card.id) + " x " +  rewardlist[i].count;
			} else if (rewardlist [i].extra != null) {
				itemshow += GetRewardIndexString(ref showindex) + DataStr.getString ("item.name." + rewardlist [i].extra.subtype) + " x " +  rewardlist[i].count;
			}
		}
		Utils.SetLabel (l_itemName, itemshow);
		SortShowItems (rewardlist);

        // The small range is used when icons exist and the large one when there are none.
        AjustPanelClippingRange(rewardlist.Length > 0);
	}

	private string GetRewardIndexString(ref int index)
	{
		string str = string.Empty;
		// Each entry starts on a new indented line with its number. The postfix increment compares
		// the old value, so numbers below 10 get three trailing spaces and others get one; for
		// example, 9 gives "9.   " and the next call uses 10.
		str = "\n  " + index + "."  + ((index++) < 10 ? "   " : " ");
		return str;
	}

	/// <summary>
	/// Icons are spaced 80 apart and centered on x = 0, so icon i of n sits at -40n + 40 + 80i;
	/// three icons land at -80, 0 and 80. Slots past n are hidden, and m_rewardItems needs at least
	/// n entries.
	/// </summary>
	private void SortShowItems(QuestRewardNewVO[] voArray){
		float offset = 80;
		float sum = offset * (voArray.Length);
		float x = offset;
		for (int i = 0; i < voArray.Length; i++) {
			m_rewardItems [i].SetContent (voArray[i]);
			m_rewardItems [i].transform.localPosition = new Vector3 (-sum / 2f + offset / 2f + x * i, 0, 0);
		}
		for (int i = 0; i < m_rewardItems.Count; i++) {
			m_rewardItems [i].gameObject.SetActive (i < voArray.Length);
		}
	}

    /// <summary>
    /// Applies the range to the panel clip and the drag collider, and pins the bottom-right anchor
    /// to the range's bottom-right corner, 1 unit higher. It also scales the scroll view vertically
    /// by height over the small height: 1 for the small range and about 1.23 for the large one.
    /// </summary>
    private void AjustPanelClippingRange(bool bsmall)
    {
        Vector4 target = bsmall ? clipRangeSmall : clipRangeLarge;

        m_clipPanel.clipRange = target;
        m_dragCollider.center = new Vector3(target.x, target.y, 0);
        m_dragCollider.size = new Vector3(target.z, target.w, 0);
        m_bottomrightTrans.localPosition = new Vector3(target.x + target.z/2, target.y - target.w / 2 + 1f, 0);
        m_scrollViewTrans.localScale = new Vector3(1f, target.w/clipRangeSmall.w, 1f);
    }

	protected void onBuy()
	{
		if (null != actionHandler) {
			actionHandler.handleAction(AC_BUY, null, this);
		}
	}

	protected void onClose()
	{
		if (null != actionHandler) {
			actionHandler.handleAction(AC_CLOSE, null, this);
		}
	}

}
