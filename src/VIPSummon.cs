/*
 * Shows a VIP summon panel: the cost of one summon, a row of reward icons drawn from the summon
 * pack, and an optional targeted-card section. SetContent is the entry point. It stores the gacha
 * item, pack and retry data that the click handlers read later, fills the center icons, and calls
 * UpdateCost, which decides whether the player can pay and whether a summon click should open
 * payment instead. Each shift button picks a new random run of pack items, fills its left or right
 * icon set and plays an animation; OnLeftShiftAnimateEnded or OnRightShiftAnimateEnded, when
 * called, copies those same item indices into the center icons. While a shift's 0.6 second
 * cooldown runs, CanChangeCard blocks further shifts.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VIPSummon : MonoBehaviour
{
    public UIImageButton SummonBtn;
    public UIImageButton SummonHistoryBtn;
    public UIImageButton SummonHelpBtn;
    public UIImageButton SummonRewardShift;
    public UIImageButton SummonRewardShift2;
    public UIPanel ItemPanel;
    /// <summary>
    /// Center icon slots. Their count sets how many items every shift shows, so each other icon
    /// array and CurrentDisplayedItems must hold at least this many entries.
    /// </summary>
    public EXT_UITexture[] ItemIcons;
    public OTA_UITexture[] ItemIcons_Ota;
    public UIPanel ItemPanelLeft;
    public EXT_UITexture[] ItemIconsLeft;
    public OTA_UITexture[] ItemIconsLefts_Ota;
    public UIPanel ItemPanelRight;
    public EXT_UITexture[] ItemIconsRight;
    public OTA_UITexture[] ItemIconsRight_Ota;
    public UISprite costIcon;
    public UILabel costAmount;
    public EXT_UITexture costTextureIcon;

    /// <summary>
    /// Lowercased cost type set by UpdateCost, such as "gems" or "item:4"; OnSummon reads it again
    /// to choose which message to show.
    /// </summary>
    private string costCurrentPayType;
    private int costAmountInt;
    /// <summary>
    /// True when the held amount covers the cost; only UpdateCost sets it.
    /// </summary>
    private bool isCanSummon = false;
    /// <summary>
    /// Set only when the cost is gems and the player has too few; OnSummon then opens payment
    /// instead of the summon dial.
    /// </summary>
    private bool openPayment = false;
    public Animator cardAnimator;
    private VIPGachaPackVO SummonPack;
    private GachaRetryVO retryInfo;

    /// <summary>
    /// Pack item index shown in each icon slot. shiftReward writes it and UpdateMainCardItems reads
    /// it; SetContent replaces it with three zeros.
    /// </summary>
    private int[] CurrentDisplayedItems;

    void Start()
    {
        UIEventListener.Get(SummonBtn.gameObject).onClick = OnSummon;
        UIEventListener.Get(SummonHistoryBtn.gameObject).onClick = OnSummonHistory;
        UIEventListener.Get(SummonHelpBtn.gameObject).onClick = OnSummonHelp;
        // Both shift buttons share shiftReward, which tells them apart by the clicked object; the
        // target and change buttons both go to onTargetGachaClick.
        UIEventListener.Get(SummonRewardShift.gameObject).onClick = shiftReward;
        UIEventListener.Get(SummonRewardShift2.gameObject).onClick = shiftReward;
        UIEventListener.Get(targetButton).onClick = onTargetGachaClick;
        UIEventListener.Get(changeButton).onClick = onTargetGachaClick;
        UIEventListener.Get(targetCard.gameObject).onClick = showCardClick; 
    }

    public void SetContent(VIPGachaVO gachaVO)
    {
        CurrentDisplayedItems = new int[3];

        // Re-enabled first so that a disable from earlier content does not carry over; the
        // branches below may turn it off again.
        SummonBtn.isEnabled = true; // enable by default

        gachaItemData = gachaVO.VipGacha;
        SummonPack = gachaVO.SummonPack;
        retryInfo = gachaVO.RetryInfo;

        // With no VIP gacha item, summon is disabled and the cost shows the icon of reward type 1,
        // subtype 105, the same item UpdateCost matches as "item:105". UpdateCost is skipped
        // because it reads gachaItemData.cost.
        if (gachaItemData == null)
        {
            targetGachaObj.SetActive(false);
            SummonBtn.isEnabled = false;
            RewardBaseVO rewardVO = new RewardBaseVO();
            rewardVO.type = 1;
            rewardVO.subtype = 105;
            rewardVO.fixData();
            costTextureIcon.gameObject.SetActive(true);
            costTextureIcon.setTexturePath(rewardVO.fix_icon);

            // With a null argument, shiftReward fills the center icons directly, with no animation
            // and no cooldown. It still returns early if SummonPack is null or a cooldown is
            // running, so CanChangeCard is reset after it to unblock later clicks.
            shiftReward(null);
            CanChangeCard = true;
            return;
        }    
        
        if (gachaItemData.targetable) // present the new target gacha ui
        {  
            targetGachaObj.SetActive(true);
            if (gachaItemData.targetCardVO == null)
            {
                targetCard.gameObject.SetActive(false);
                changeButton.SetActive(false);
                targetDescLabel1.gameObject.SetActive(true);
                targetDescLabel2.gameObject.SetActive(false);
                targetDescLabel3.gameObject.SetActive(false);                
            }
            else
            {
                targetCard.gameObject.SetActive(true);
                targetCard.SetContent(gachaItemData.targetCardVO);    
                changeButton.SetActive(true);
                targetDescLabel1.gameObject.SetActive(false);
                targetDescLabel2.gameObject.SetActive(true);
                targetDescLabel3.gameObject.SetActive(true);
                // VIPSwitchTabItem_Gacha.SetContent has already divided addRate by 10000, so a
                // stored 15000 shows as "x 1.5".
                PrideRo.Utils.SetLabel(targetDescLabel3, "x " + gachaItemData.addRate);
            }
        }
        else // original gacha
        {
            targetGachaObj.SetActive(false);
        }

        shiftReward(null);
        CanChangeCard = true;
        UpdateCost();


    }

    /// <summary>
    /// Reads only the first cost entry. It always resets openPayment and hides the texture icon;
    /// with an empty cost array, isCanSummon and the cost labels keep their previous values.
    /// </summary>
    public void UpdateCost()
    {
        openPayment = false;
        // Hidden first so a switch from an item cost to a sprite cost does not leave the old
        // texture showing.
        costTextureIcon.gameObject.SetActive(false);

        if (gachaItemData.cost.Length > 0)
        {
            GachaCostVO cost = gachaItemData.cost[0];
            PlayerInfoProxy piProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
			// int.Parse throws FormatException if costCount is not an integer.
			int num = int.Parse(cost.costCount);
            costAmountInt = num;
            int resourceByName = piProxy.GetResourceByName(cost.costType);
            // Example: a cost of 10 with 8 held gives false, and the amount is drawn in red.
            isCanSummon = num <= resourceByName;
            costCurrentPayType = cost.costType.ToLower();
            switch (costCurrentPayType)
			{
			    case "friendpoint":
				    SetCostItem("common_icon_fp", num, isCanSummon);
                    break;
			    // Too few gems sets openPayment, so the summon click goes to payment instead of an
			    // error message.
			    case "gems":
                    SetCostItem("common_icon_gems", num, isCanSummon);
				    if (!isCanSummon)
				    {
					    openPayment = true;
				    }
				    break;
			}            

            // Item costs use costTextureIcon instead of the sprite, except item 4, which has its
            // own sprite.
            if (costCurrentPayType.IndexOf("item:") == 0)
            {
                if (costCurrentPayType == "item:4")
                {
                    SetCostItem("common_icon_summon_stone", num, isCanSummon);
                }
                else
                {
                    // Takes the id after the colon: "item:105" gives 105. That id becomes a type 1
                    // reward so fixData can supply its icon path.
                    int num2 = int.Parse(costCurrentPayType.Split(new char[]
				    {
					    ':'
				    })[1]);
                    RewardBaseVO rewardVO = new RewardBaseVO();
                    rewardVO.type = 1;
                    rewardVO.subtype = num2;
                    rewardVO.fixData();
                    costTextureIcon.gameObject.SetActive(true);
                    costTextureIcon.setTexturePath(rewardVO.fix_icon);
                    costAmount.text = num.ToString();
                    if (isCanSummon)
                    {
                        costAmount.color = Color.white;
                    }
                    else
                    {
                        costAmount.color = Color.red;
                    }

                    // Item 105 also requires VIP time: with VIPLeftSecs at zero or below, the
                    // summon button is disabled even when the player can pay.
                    if (costCurrentPayType == "item:105")
                    {
                        PlayerInfo info = PlayerInfoProxy.GetPlayerInfo();
                        if (info.VIPLeftSecs <= 0)
                        {
                            SummonBtn.isEnabled = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// MakePixelPerfect resizes the sprite to the new sprite's native size. The amount turns white
    /// when affordable and red otherwise.
    /// </summary>
    public void SetCostItem(string spriteName = "", int count = 0, bool bEnough = true)
    {
        costIcon.spriteName = spriteName;

        costIcon.MakePixelPerfect();

        costAmount.text = count.ToString();
        if (bEnough)
        {
            costAmount.color = Color.white;
        }
        else
        {
            costAmount.color = Color.red;
        }
    }

    /// <summary>
    /// Both shift-end callbacks do the same thing and ignore their float argument.
    /// </summary>
    public void OnLeftShiftAnimateEnded(float f)
    {
        UpdateMainCardItems();
    }

    public void OnRightShiftAnimateEnded(float f)
    {
        UpdateMainCardItems();
    }

    /// <summary>
    /// Fills each center slot from the index that shiftReward stored. Both variants are hidden
    /// first; then OTA subtypes show through the OTA texture with SetMiscRes and all others through
    /// setTexturePath.
    /// </summary>
    private void UpdateMainCardItems()
    {
        for (int i = 0; i < ItemIcons.Length; i++)
        {
            int j = CurrentDisplayedItems[i];
            LoginRewardVO loginreward = new LoginRewardVO();
            loginreward.setValue(SummonPack.items[j].extra.type, SummonPack.items[j].extra.subtype, SummonPack.items[j].extra.count);
            loginreward.fixData();
            ItemIcons_Ota[i].gameObject.SetActive(false);
            ItemIcons[i].gameObject.SetActive(false);
            if (ResourcePathConfig.IsOTAItem(loginreward.subtype))
            {
                ItemIcons_Ota[i].gameObject.SetActive(true);
                ItemIcons_Ota[i].SetMiscRes(loginreward.fix_icon);
            }
            else
            {
                ItemIcons[i].gameObject.SetActive(true);
                ItemIcons[i].setTexturePath(loginreward.fix_icon);
            }
        }
    }
    
    /// <summary>
    /// False during a shift cooldown; this also makes shiftReward(null) return without filling
    /// icons.
    /// </summary>
    bool CanChangeCard = true;

    /// <summary>
    /// Started by shiftReward on a click; after 0.6 seconds it allows the next shift.
    /// </summary>
    public IEnumerator EnableChangeCard()
    {
        yield return new WaitForSeconds(0.6f);
        CanChangeCard = true;
    }

    /// <summary>
    /// obj picks the path: the left button fills the left set, the right button fills the right
    /// set, and null fills the center set with no sound or animation. Any other object only draws a
    /// random index.
    /// </summary>
    void shiftReward(GameObject obj)
    {
        if (SummonPack == null || !CanChangeCard)
            return;

        int length = SummonPack.items.Length; // All items in pack
        // The integer Random.Range excludes its upper bound, so the start index runs from 0 to
        // length - 1.
        int CenterRandomIndex = UnityEngine.Random.Range(0, length); // Random item in this index on center/main position 

        // Only clicks start the cooldown; calls from code with null do not.
        if (obj != null)
        {
            CanChangeCard = false;
            StartCoroutine(EnableChangeCard());
        }

        if (obj == SummonRewardShift.gameObject) // Left
        {
            SoundHelper.PlaySFX("SFX/VIP/Card/Left");
            cardAnimator.Play("CardsAnimation_L");
            for (int i = 0; i < ItemIcons.Length; i++)
            {
                // The run wraps around the pack. With 5 items, start 3 and three slots, it gives
                // 3, 4, 0; with 2 items and start 1, it gives 1, 0, 1.
                var FixedIndex = (CenterRandomIndex + i) % length; // Fixed to total length
                LoginRewardVO loginreward = new LoginRewardVO();
                loginreward.setValue(SummonPack.items[FixedIndex].extra.type, SummonPack.items[FixedIndex].extra.subtype, SummonPack.items[FixedIndex].extra.count);
                loginreward.fixData();
                // Stored so that the shift-end callbacks show the same items in the center.
                CurrentDisplayedItems[i] = FixedIndex;
                ItemIconsLefts_Ota[i].gameObject.SetActive(false);
                ItemIconsLeft[i].gameObject.SetActive(false);
                if (ResourcePathConfig.IsOTAItem(loginreward.subtype))
                {
                    ItemIconsLefts_Ota[i].gameObject.SetActive(true);
                    ItemIconsLefts_Ota[i].SetMiscRes(loginreward.fix_icon);
                }
                else
                {
                    ItemIconsLeft[i].gameObject.SetActive(true);
                    ItemIconsLeft[i].setTexturePath(loginreward.fix_icon);
                }
            }
        }
        else if (obj == SummonRewardShift2.gameObject) // Right
        {
            SoundHelper.PlaySFX("SFX/VIP/Card/Right");
            cardAnimator.Play("CardsAnimation_R");
            for (int i = 0; i < ItemIcons.Length; i++)
            {
                var FixedIndex = (CenterRandomIndex + i) % length; // Fixed to total length
                LoginRewardVO loginreward = new LoginRewardVO();
                loginreward.setValue(SummonPack.items[FixedIndex].extra.type, SummonPack.items[FixedIndex].extra.subtype, SummonPack.items[FixedIndex].extra.count);
                loginreward.fixData();
                CurrentDisplayedItems[i] = FixedIndex;
                ItemIconsRight_Ota[i].gameObject.SetActive(false);
                ItemIconsRight[i].gameObject.SetActive(false);
                if (ResourcePathConfig.IsOTAItem(loginreward.subtype))
                {
                    ItemIconsRight_Ota[i].gameObject.SetActive(true);
                    ItemIconsRight_Ota[i].SetMiscRes(loginreward.fix_icon);
                }
                else
                {
                    ItemIconsRight[i].gameObject.SetActive(true);
                    ItemIconsRight[i].setTexturePath(loginreward.fix_icon);
                }
            }
        }
        else if (obj == null) // Summon
        {
            for (int i = 0; i < ItemIcons.Length; i++)
            {
                var FixedIndex = (CenterRandomIndex + i) % length; // Fixed to total length
                LoginRewardVO loginreward = new LoginRewardVO();
                loginreward.setValue(SummonPack.items[FixedIndex].extra.type, SummonPack.items[FixedIndex].extra.subtype, SummonPack.items[FixedIndex].extra.count);
                loginreward.fixData();
                CurrentDisplayedItems[i] = FixedIndex;
                ItemIcons_Ota[i].gameObject.SetActive(false);
                ItemIcons[i].gameObject.SetActive(false);
                if (ResourcePathConfig.IsOTAItem(loginreward.subtype))
                {
                    ItemIcons_Ota[i].gameObject.SetActive(true);
                    ItemIcons_Ota[i].SetMiscRes(loginreward.fix_icon);
                }
                else
                {
                    ItemIcons[i].gameObject.SetActive(true);
                    ItemIcons[i].setTexturePath(loginreward.fix_icon);
                }
            }
        }
    }

    /// <summary>
    /// Has three outcomes: an explanation when the player cannot pay, the payment screen for a gem
    /// shortfall, or the summon dial.
    /// </summary>
    void OnSummon(GameObject obj)
    {
        // A gem shortfall never reaches this branch because openPayment is set for it. Item and
        // friend point shortfalls show a message and stop.
        if (!isCanSummon && !openPayment)
        {

            if (costCurrentPayType.IndexOf("item:") == 0)
            {
                if (costCurrentPayType == "item:4")
                {
                    // in this case it is power stone
                    // show the buy multiple item message (VIP can only buy 1 tho)
                    BuyMultiItemMessageVO boxData = new BuyMultiItemMessageVO(4, 1, "buy_item_ok");
                    ApplicationFacade.Instance.SendNotification("show_buy_multi_item", boxData);    
                }
                else
                {
                    // The item id from the pay type selects the localized name "item.name.<id>",
                    // which is inserted into the error text.
                    int num2 = int.Parse(costCurrentPayType.Split(new char[]
                    {
					    ':'
                    })[1]);
                    // it is item that we don't have
                    string str = DataStr.getString("item.name." + num2);
                    ConfirmationVO confirmationData = new ConfirmationVO(DataStr.getString("error.10152", new object[]
                	{
						str
                    }), string.Empty, 1, null, false);
                    ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationData);
                }
            }
            else if (costCurrentPayType == "friendpoint")
            {
                ConfirmationVO confirmationData2 = new ConfirmationVO(DataStr.getString("playerInfo.friendPoint.confirmation"), string.Empty, 1, null, false);
                ApplicationFacade.Instance.SendNotification("showConfirmation", confirmationData2);
            }
            return;
        }

        // open payment
        if (openPayment)
        {
            PaymentProxy paymentProxy = (PaymentProxy)ApplicationFacade.Instance.RetrieveProxy("PaymentProxy");
            paymentProxy.Payouts(null);
            return;
        }

        // Affordable: opens the dial with the pack and retry info captured by SetContent.
        VipSummonDialVO vipsummonVO = new VipSummonDialVO();
        vipsummonVO.gachaItemsVo = SummonPack;
        vipsummonVO.retryInfo = retryInfo;
	    ApplicationFacade.Instance.SendNotification("module_vip_summon_dial", vipsummonVO);

        // send vip summon id target gacha
		string cardID = gachaItemData.targetCardVO == null? string.Empty : gachaItemData.targetCardVO.id.ToString();
        // The target card id is sent as an empty string when no target card is chosen.
        ProxyManager.GetProxy<VIPProxy>("VIPProxy").SetSummonId(gachaItemData.gachaId, cardID);
    }

    void OnSummonHelp(GameObject obj)
    {
        ApplicationFacade.Instance.SendNotification("fte_command_replay_msg", "fte_command_vip_gacha_summon_help");
    }

    void OnSummonHistory(GameObject obj)
    {
        VIPProxy vipProxy = (VIPProxy)(ApplicationFacade.Instance.RetrieveProxy("VIPProxy"));
        vipProxy.VipSummonHistory();
    }


    /* target gacha things */
    public GameObject targetGachaObj;
    public Card targetCard;
    public UILabel targetDescLabel1;
    public UILabel targetDescLabel2;
    public UILabel targetDescLabel3;   
    public GameObject changeButton;
    public GameObject targetButton;

    /// <summary>
    /// Set by SetContent and null when there is no VIP gacha; the cost, summon and target handlers
    /// dereference it.
    /// </summary>
    private GachaItemVO gachaItemData;

    /// <summary>
    /// Shared by the target and change buttons. It sets the flag on the shared gachaItemData
    /// object, so the flag stays set after the call.
    /// </summary>
    private void onTargetGachaClick(GameObject go)
    {
        GachaProxy gachaProxy = (GachaProxy)ApplicationFacade.Instance.RetrieveProxy("GachaProxy");
        gachaItemData.isInVipGacha = true;
		gachaProxy.GetTargetGacha(gachaItemData);
    }
    
    /// <summary>
    /// Opens the browser only when a target card has been chosen.
    /// </summary>
    private void showCardClick(GameObject go)
    {
        if(gachaItemData.targetCardVO != null)
        {
            ApplicationFacade.Instance.SendNotification("showCardBrowser", gachaItemData.targetCardVO);
        }
    }


}
