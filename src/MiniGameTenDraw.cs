/*
 * Drives a ten-item draw panel with two modes, chosen by inRewardsShow. Before any rewards are
 * shown, clicking an item asks for confirmation and then requests a batch play from MiniGameProxy.
 * Once SetRewards fills the items, a click toggles an item's dismiss mark and a long press opens
 * the card browser. Confirming receipt sends the unmarked indexes to the proxy and returns the
 * panel to draw mode through ShowItem, and the confirm button is visible only while rewards are
 * shown.
 */
using System.Collections;
using UnityEngine;
using System;

public class MiniGameTenDraw : MonoBehaviour
{
    private UISprite[] spr_dismiss;
    
    private MiniGameItems[] arr_items;

    private UIImageButton imgBtn_confirm;

    #region  十連抽
    /// <summary>
    /// A handler that returns true stops the draw before the proxy is called; with no handler set,
    /// the draw always goes ahead.
    /// </summary>
    public Func<bool> CheckGemsEvent;

    readonly float PressTime = 1.5f;
    bool inPress = false;
    bool inRewardsShow = false;
    /// <summary> 長按物件</summary>
    DeckItemVO pressedCard = null;
    #endregion

    void Awake()
	{
		arr_items = GetComponentsInChildren<MiniGameItems>();
        spr_dismiss = transform.Find("DismissSprits").GetComponentsInChildren<UISprite>();
        imgBtn_confirm = transform.Find("ImageButton").GetComponent<UIImageButton>();

        for (int i=0; i<arr_items.Length; ++i)
		{
			UIEventListener listener = UIEventListener.Get(arr_items[i].gameObject);
			listener.onClick = OnItemClick;
            listener.onPress = ShowItemDetail;

            // MarkItem uses this index for both arr_items and spr_dismiss, so the dismiss sprites
            // must follow the same child order as the items.
            arr_items[i].Index = i;
		}
	}

    void OnEnable()
    {
        ShowCofirmButton();
    }

    public void SetIcon(string iconName)
	{
        foreach(var item in arr_items)
        {
            item.SetIcon(iconName);
        }
	}

    public void ShowItem()
    {
        inRewardsShow = false;

        for (int i=0; i<arr_items.Length; ++i)
        {
            arr_items[i].HideReward();
            MarkItem(i, false);
        }
        ShowCofirmButton();
    }

	public void SetRewards(QuestRewardVO[] rewards)
	{
        inRewardsShow = true;

        for (int i=0; i<arr_items.Length; ++i)
		{
			// rewards must have at least as many entries as there are items; a shorter array
			// throws here.
			arr_items[i].SetReward(rewards[i]);
            MarkItem(i, false);
		}
        ShowCofirmButton();
	}

    void OnItemClick(GameObject sender)
    {
        if (inRewardsShow)
        {
            MiniGameItems item = sender.GetComponent<MiniGameItems>();
            MarkItem(item.Index, !item.Marked);
        }
        else
        {
            ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("mg.harvestMain.openall", null, 3);
            ConfirmationExtension.ShowConfimView(ConfirmationExtension.SetConfrimCallBack(vo, b => {
                if (b) TenDraws();
            }));
        }
    }

    void TenDraws()
    {
        if (CheckGemsEvent != null && CheckGemsEvent())
            return;

        MiniGameProxy proxy = ApplicationFacade.Instance.RetrieveProxy(MiniGameProxy.NAME) as MiniGameProxy;
        proxy.PlayMiniGame(1, 1);
    }

    /// <summary>
    /// With rewards shown, this asks the player to confirm receipt; otherwise it draws at once,
    /// without the confirmation that OnItemClick shows.
    /// </summary>
    void OnSeleceClick()
    {
        if(inRewardsShow)
        {
            ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("mg.harvestMain.confirmReceived", null, 3);
            ConfirmationExtension.ShowConfimView(ConfirmationExtension.SetConfrimCallBack(vo, b => {
                if (b) ReceivedRewards();
            }));
        }
        else
        {
            TenDraws();
        }
    } 

    void ReceivedRewards()
    {
        // Marked items count as dismissed, so only unmarked indexes are sent. For example, if
        // items 2 and 5 of ten are marked, indexs is {0,1,3,4,6,7,8,9}.
        var noMarks = Array.FindAll<MiniGameItems>(arr_items, item => !item.Marked);
        int[] indexs = Array.ConvertAll<MiniGameItems, int>(noMarks, item => item.Index);
        MiniGameProxy proxy = ApplicationFacade.Instance.RetrieveProxy(MiniGameProxy.NAME) as MiniGameProxy;
        proxy.BatchrRewards(indexs);
        // ShowItem clears all marks, leaves reward mode and hides the confirm button.
        ShowItem();
    }

    void ShowItemDetail(GameObject go, bool press)
    {
        inPress = press;
        QuestRewardVO reward = go.GetComponent<MiniGameItems>().Data;
        if (inRewardsShow && press && reward != null && reward.card != null)
        {
            // Only the first card of the reward is shown in the browser.
            pressedCard = reward.card[0];
            StartCoroutine(Press());
        }
    }

    IEnumerator Press()
    {
        float timer = 0f;
        // The timer adds fixedDeltaTime once per frame instead of real elapsed time. At 0.02 the
        // hold lasts about 75 frames, and releasing early clears inPress and ends the wait.
        float delta = Time.fixedDeltaTime;

        while (timer <= PressTime)
        {
            timer += delta;
            if (!inPress)
                yield break;
            yield return null;
        }
        if (pressedCard != null)
            ApplicationFacade.Instance.SendNotification("showCardBrowser", pressedCard);
    }

    void MarkItem(int index, bool bMark)
    {
        arr_items[index].Marked = bMark;
        spr_dismiss[index].gameObject.SetActive(bMark);
    }

    public void TenDrawClose(Action callBack)
    {
        // In reward mode, callBack runs only after the player confirms receipt; declining leaves
        // the panel as it is and skips callBack.
        if (inRewardsShow)
        {
            ConfirmationVO vo = ConfirmationExtension.GetConfirmationVO("mg.harvestMain.confirmReceived", null, 3);
            ConfirmationExtension.ShowConfimView(ConfirmationExtension.SetConfrimCallBack(vo, b => {
                if (b)
                {
                    ReceivedRewards();
                    if (callBack != null)
                        callBack();
                }
            }));
        }
        else if (callBack != null)       
            callBack();
    }

    void ShowCofirmButton(bool bForce = false)
    {
        // bForce shows the button outside reward mode too, but every call in this class leaves it
        // false.
        imgBtn_confirm.gameObject.SetActive(bForce || inRewardsShow);        
    }
}
