/*
 * Builds and maintains the gift list screen. SetContent destroys the previous rows and creates one
 * GiftBoxItem per gift under the table, indexing each by giftGid in buttonState. It then fills the
 * deadline, currency and current/max counters. SetResult uses that index to disable claimed rows,
 * lower the counter and forward any chest contents as a module_chest_gift notification.
 * IsAllResultClaimed scans the same index, so a row counts only if it is registered there.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftBoxView : MonoBehaviour
{
    public GiftBoxItem itemPrefab;
    public UITable itemTable;

    public UILabel goldCount;
    public UILabel fpCount;
    public UILabel giftsCount;

    /// <summary>
    /// Counter shown as current/max; SetContent sets it from the gift list length and SetResult
    /// lowers it.
    /// </summary>
    private int currGiftsCount;
    private int maxGiftsCount;

    public UIDraggablePanel iDragPanel;

    public GameObject clicked1;
    public GameObject clicked2;
    public GameObject clicked3;

    public List<GameObject> itemList = new List<GameObject>();
    /// <summary>
    /// Keyed by giftGid; SetResult and IsAllResultClaimed look rows up here.
    /// </summary>
    public Dictionary<int, GiftBoxItem> buttonState = new Dictionary<int, GiftBoxItem>();


    public UILabel deadlineLabel;

    void Awake()
    {
        if (clicked1 != null)
        {
            UIEventListener.Get(clicked1).onClick = OnClick1;
        }

        if (clicked2 != null)
        {
            UIEventListener.Get(clicked2).onClick = OnClick2;
        }

        if (clicked3 != null)
        {
            UIEventListener.Get(clicked3).onClick = OnClick3;
        }
    }

    public void SetContent(GiftBoxVO boxVO, GiftBoxItem.ClaimClick callBack)
    {
        // Old rows are destroyed immediately rather than at end of frame, so the table reposition
        // below does not lay out rows about to disappear.
        buttonState.Clear();
        foreach (GameObject item in itemList)
        {
            DestroyImmediate(item);
        }
        itemList.Clear();
        foreach (GiftBoxItemVO item in boxVO.gifts)
        {
            GiftBoxItem itemObj = Instantiate(itemPrefab) as GiftBoxItem;
            itemObj.transform.parent = itemTable.gameObject.transform;
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            itemObj.SetContent(item, callBack);
            itemObj.onClaimClick = callBack;
            itemList.Add(itemObj.gameObject);
            // Dictionary.Add throws on a repeated giftGid, so gift ids within one box must be
            // distinct.
            buttonState.Add(item.giftGid, itemObj);
        }
        itemTable.Reposition();

        // Only the deadline text before the first space is shown, wrapped in NGUI red color
        // markup; a value without spaces is shown whole.
        deadlineLabel.text = DataStr.getString("treasury.desc", new string[] { "[ff0000]" + boxVO.deadline.Split(new char[] { ' ' })[0] + "[-]" });

        UpdatePlayerInfo();
        currGiftsCount = boxVO.gifts.Length;
        maxGiftsCount = boxVO.maxGift;
        giftsCount.text = currGiftsCount.ToString() + "/" + maxGiftsCount.ToString();

        if (iDragPanel != null)
        {
            iDragPanel.ResetPosition();
        }
    }

    public void UpdatePlayerInfo()
    {
        goldCount.text = PlayerInfoProxy.GetPlayerInfo().gold + "";
        fpCount.text = PlayerInfoProxy.GetPlayerInfo().friendPoint + "";
    }

    public void SetResult(GiftBoxResultVO result)
    {
        foreach (int itemId in result.gifts)
        {
            if (buttonState.ContainsKey(itemId))
            {
                buttonState[itemId].SetDisable();
            }
        }
        SetChestGiftItem(result);

        // Subtracts the count of gift ids in the result, including ids not found in buttonState,
        // and clamps at zero. For example, 5/20 minus 2 gives 3/20, and 5/20 minus 7 gives 0/20.
        currGiftsCount -= result.gifts.Length;
        if (currGiftsCount < 0)
        {
            currGiftsCount = 0;
        }
        giftsCount.text = currGiftsCount.ToString() + "/" + maxGiftsCount.ToString();
    }

    public bool IsAllResultClaimed()
    {
        foreach (var key in buttonState.Keys)
        {
            if (buttonState[key].IsClaimed() == false)
                return false;
        }
        return true;
    }

    private void SetChestGiftItem(GiftBoxResultVO result)
    {
        // Chest contents go to the chest gift module by notification instead of being added as
        // rows here.
        if (result.chest != null && result.chest.Length > 0)
        {
            ApplicationFacade.Instance.SendNotification("module_chest_gift", result);
        }
    }

    private void AddChestContent(GiftBoxResultVO result, string formChestName)
    {
        GiftBoxItemVO[] chestItems = result.chest;
        foreach (GiftBoxItemVO item in chestItems)
        {
            GiftBoxItem itemObj = Instantiate(itemPrefab) as GiftBoxItem;
            itemObj.transform.parent = itemTable.gameObject.transform;
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            item.from = formChestName;
            itemObj.SetContent(item, null);
            itemList.Add(itemObj.gameObject);
            itemObj.SetDisable();
            do
            {
                item.giftGid++;
            } while (buttonState.ContainsKey(item.giftGid));
            buttonState.Add(item.giftGid, itemObj);
        }
        itemTable.Reposition();
        ScrollPanelToBottom();
    }

    private void ScrollPanelToBottom()
    {
        updateScrollPanelBounds();

        float producedHeight = iDragPanel.panel.clipRange.w; //窗口高度
        float viewHeight = iDragPanel.bounds.size.y; //内容高度
        // Scrolls only when the content is taller than the clip window. With a 400 clip and 1000
        // of content, spacing is 600. It is then offset by the clip center y plus half the clip
        // height (200) before the move.
        if (viewHeight > producedHeight)
        {
            iDragPanel.ResetPosition();
            float spacing = viewHeight - producedHeight;
            spacing = iDragPanel.panel.clipRange.y + iDragPanel.panel.clipRange.w / 2 + spacing;
            iDragPanel.MoveRelative(new Vector3(0, spacing));
        }
    }

    public void OnHomeClick()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }

    private void updateScrollPanelBounds(int offset = 0)
    {
        if (this.gameObject.activeSelf == true)    //去掉会出问题
        {
            Vector3 boundsSize = iDragPanel.bounds.size;
            Vector3 boundsCenter = iDragPanel.bounds.center;

            float actualContentHeight;
            // With no children the height is treated as zero, so the bounds fall back to the clip
            // height.
            if (iDragPanel.transform.childCount == 0)
            {
                actualContentHeight = 0;
            }
            else
            {
                actualContentHeight = NGUIMath.CalculateRelativeWidgetBounds(iDragPanel.transform).size.y + offset;
            }

            // Bounds height never falls below the clip height: 300 of content in a 400 clip gives
            // height 400 and center y -200, so the region extends downward from the panel origin.
            if (actualContentHeight < iDragPanel.panel.clipRange.w)
            {
                boundsSize.y = iDragPanel.panel.clipRange.w;
            }
            else
            {
                boundsSize.y = actualContentHeight;
            }

            boundsCenter.y = -boundsSize.y / 2;
            iDragPanel.bounds = new Bounds(boundsCenter, boundsSize);
        }
    }

    public void OnClick1(GameObject obj)
    {
        // Each of the three click handlers only shows a confirmation with its own localized
        // message; the other constructor arguments are the same in all three.
        ConfirmationVO box = new ConfirmationVO(DataStr.getString("chrome.gold.confirmation"), string.Empty, 1, null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", box);
    }

    public void OnClick2(GameObject obj)
    {
        ConfirmationVO box = new ConfirmationVO(DataStr.getString("chrome.charm.confirmation"), string.Empty, 1, null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", box);
    }

    public void OnClick3(GameObject obj)
    {
        ConfirmationVO box = new ConfirmationVO(DataStr.getString("chrome.inventorySpace.confirmation"), string.Empty, 1, null, false);

        ApplicationFacade.Instance.SendNotification("showConfirmation", box);
    }
}
