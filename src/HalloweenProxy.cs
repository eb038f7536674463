/*
 * Runs the pumpkin event on the client. It fetches the item list, picks one item at random with
 * odds set by each item's weight, and shows it on the HalloweenModule. Claims go to the server,
 * and their reply can remove the claimed item, replace the list, and pass rewards to the gift
 * view. The needCheckTime flag starts true, so the first show fetches the list; each fetch clears
 * the flag and schedules a delayed event that sets it again, after which the next show fetches
 * anew.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using HalloweenData;
using PureMVC.Interfaces;

public class HalloweenProxy : Proxy
{
	public new const string NAME = "HalloweenProxy";

    /// <summary>
    /// One more than the sum of the weights of all non-null items, recomputed after each fetch and
    /// each claim; it is the exclusive upper bound of the random draw.
    /// </summary>
    private int maxRandomRange;
    private GDS_HallweenVO gdsData;

    private readonly int CheckGdsInterval = 1800;// seconds       // check new data every 30 minutes
    private bool needCheckTime = true; // check newday

    public int CostItemId { get; set; }

    public HalloweenModule View { get; set; }

    public HalloweenProxy() : base(NAME)
    {
    }

    /// <summary>
    /// Fetches the list when none is loaded, and the fetch handler then shows an item; otherwise an
    /// item is shown at once.
    /// </summary>
    public HallweenItemVO GetNextItem()
    {
        HallweenItemVO item = null;
        if (gdsData == null)
        {
            GetGDS();
        }
        else
        {
            ShowNextItem();
        }
        return item;
    }

    public void GetGDS()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("action", "HalloweenEventService.getAvailable");
        DServerConnection.instance.Post<GDS_HallweenVO>("gateway.php", parameters, GetGdsHandler, null);
    }

    public void ClaimReward(int id)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("action", "HalloweenEventService.claim");
        parameters.Add("pumpkinId", id.ToString());
        // Reads the loaded list's version, so the list must have been fetched first.
        parameters.Add("pumpkinVersion", gdsData.version.ToString());
        DServerConnection.instance.Post<ClaimSuccessVO>("gateway.php", parameters, GetHalloweenHandler, null);
    }

    /// <summary>
    /// The reply is used without a success or null check, and its list must not be null for the
    /// weight sum.
    /// </summary>
    private void GetGdsHandler(GDS_HallweenVO gdsData)
    {
        needCheckTime = false;
        this.gdsData = gdsData;
        // Random range
        maxRandomRange = 1;

        foreach (HallweenItemVO item in gdsData.list)
        {
            if (item != null)
            {
                maxRandomRange += item.weight;
            }
        }

        // The flag is cleared above before the recheck is scheduled, so the show below uses the
        // new list instead of fetching again.
        UpdateDelayCheck();

        ShowNextItem();
    }

    private void GetHalloweenHandler(ClaimSuccessVO claimVO)
    {
        // The claimed item is removed before any synced list replaces gdsData, so when syncGDS is
        // present the removal only touches the old list.
        if (claimVO.finished != 0)
        {
            RemoveItem(claimVO.finished);
        }
        if (claimVO.syncGDS != null)
        {
            gdsData = claimVO.syncGDS;
        }
        // Random range
        maxRandomRange = 1;
        if (gdsData != null && gdsData.list != null)
        {
            foreach (HallweenItemVO item in gdsData.list)
            {
                if (item != null)
                {
                    maxRandomRange += item.weight;
                }
            }
        }

        ShowReward(claimVO.rewards);
    }

    private void ShowReward(RewardVO rewardVO)
    {
        GiftVO giftVO = GiftVO.GetGiftVO(null, rewardVO);
        SendNotification("show_anniversary_gift_view", giftVO);
    }

    /// <summary>
    /// When a recheck is due, the list is fetched again and the fetch handler comes back here.
    /// Otherwise a weighted random item is shown, falling back to the first non-null item when the
    /// draw finds none, and to null when the list is empty or missing.
    /// </summary>
    private void ShowNextItem()
    {
        if (needCheckTime)
        {
            GetGDS();
            return;
        }

        HallweenItemVO item = null;
        if (gdsData != null && gdsData.list != null)
        {
            item = GetRandomItem();
            if (item == null)
            {
                foreach (HallweenItemVO temp in gdsData.list)
                {
                    if (temp != null)
                    {
                        item = temp;
                        break;
                    }
                }
            }
        }
        // The target view is looked up in the scene on each call, unlike GetNextItemByType, which
        // uses the View property.
        UnityEngine.Object.FindObjectOfType<HalloweenModule>().SetContent(item);
    }

    public HallweenItemVO GetRandomItem()
    {
        // Unity's integer Random.Range excludes the upper bound, so the target lies between 0 and
        // the weight sum.
        int targetRange = UnityEngine.Random.Range(0, maxRandomRange);
        return GetItemByWeight(gdsData.list, targetRange);
    }

    private HallweenItemVO GetItemByWeight(HallweenItemVO[] targetArr, int targetRange)
    {
        if (targetArr == null)
        {
            throw new NullReferenceException();
        }

        HallweenItemVO resultItem = null;

        // Each weight is subtracted from the target, and the first item that brings it to 0 or
        // below wins. With weights 3 and 5 the range is 9: targets 0 to 3 pick the first item and
        // 4 to 8 the second. Null slots are skipped.
        int counter = targetRange;
        foreach (var item in targetArr)
        {
            if (item != null)
            {
                counter -= item.weight;
                if (counter <= 0)
                {
                    resultItem = item;
                    break;
                }
            }
        }

        return resultItem;
    }

    private void RemoveItem(int id)
    {
        if (gdsData == null || gdsData.list == null)
        {
            return;
        }

        for (int i = 0, size = gdsData.list.Length; i < size; i++)
        {
            if (gdsData.list[i] != null && gdsData.list[i].id == id)
            {
                // The slot is set to null instead of removed, so the array length and all other
                // positions are kept; every loop over the list skips nulls.
                gdsData.list[i] = null;
                break;
            }
        }
    }

    private void UpdateDelayCheck()
    {
        // Waits for whichever comes sooner, the day change or the fixed interval: 600 seconds to
        // the next day gives 600, and 7200 gives 1800.
        int delaySecond = Math.Min(gdsData.toNextDay, CheckGdsInterval);

        FPSDisplay.Instance.SafeAddDelayEventWithOutTimeStamp(2003, delaySecond, delegate ()
        {
            needCheckTime = true;
        });
    }

    /// <summary>
    /// Shows the first non-null item of the given type, or null when none matches or no list is
    /// loaded; it ignores weights and the recheck flag.
    /// </summary>
    public void GetNextItemByType(int type)
    {
        HallweenItemVO item = null;
        if (gdsData != null && gdsData.list != null)
        {
            foreach (HallweenItemVO temp in gdsData.list)
            {
                if (temp != null && temp.type == type)
                {
                    item = temp;
                    break;
                }
            }
        }
        View.SetContent(item);
    }
}
