/*
 * Shop cell for exchange offers paid with a currency or item cost. Assigning exchangeData,
 * directly, through DataSetted or through SetContent, runs RefreshData. RefreshData reads the
 * player's amount of the cost resource, renders the reward as a card, item or equipment, and gates
 * the buy button. It also caps the quantity by what the player can afford and by the purchase
 * limit. InitItem adds a check that rejects quantities the player cannot pay for and shows an
 * error confirmation instead.
 */
using PrideRo;
using System;
using UnityEngine;

public class ExchangeShopItem : ShopItem
{
    protected ExchangeItemVO eData;

    public UILabel rewardCount;
    public UILabel lb_ownNumber;
    public UISprite ownCurrencySpr;
    public EXT_UITexture ownCurrencyTex;
    public OTA_UITexture ownCurrencyOTATex;

    public UIEventListener cardDetailsTrigger;
    public UISprite[] stars;

    public UIImageButton buyButton;

    private bool showOwnNubmer = true;

    /// <summary>
    /// The setter always re-renders, so assigning the same VO again is how the cell refreshes.
    /// </summary>
    public ExchangeItemVO exchangeData
    {
        get { return eData; }
        set
        {
            eData = value;
            RefreshData();
        }
    }

    /// <summary>
    /// Runs when the inherited itemShopVO property is assigned. Non-exchange VOs are ignored here.
    /// </summary>
    protected override void DataSetted()
    {
        if(shopVO is ExchangeItemVO)
        {
            exchangeData = shopVO as ExchangeItemVO;
        }
    }

    /// <summary>
    /// Only stored. It takes effect on the next SetOwnNumber call, which happens during
    /// RefreshData.
    /// </summary>
    public bool ShowOwnNumber
    {
        set
        {
            showOwnNubmer = value;
        }
    }

    // helper function to refresh data on show
    public override void RefreshContent()
    {
        RefreshData();
    }

    /// <summary>
    /// CurrencyAmount is cached on the VO first because the button gate, the quantity cap and the
    /// own-amount label all read it afterwards.
    /// </summary>
    public void RefreshData()
    {
        if (exchangeData == null)
        {
            return;
        }

        //get amount for count exchange price
        exchangeData.CurrencyAmount = PlayerInfoProxy.Instance().GetResoureByItemCost(exchangeData.itemCost);
        // Card wins over item, and item over equipment, when more than one is set.
        if (exchangeData.card != null)
        {
            SetCardData(exchangeData.card);
        }
        else if (exchangeData.item != null)
        {
            SetItemData(exchangeData.item);
        }
        else if (exchangeData.equip != null)
        {
            SetEquipData(exchangeData.equip);
        }

        // Must follow the reward rendering, because UpdateCost and the purchase-limit label depend
        // on the count control and data set above.
        UpdateButtonEnable();

        LateSetData();

        SetPurchaselimitLabel(exchangeData);
    }

    /// <summary>
    /// Goes through the inherited Data setter, which renders the item's name, price and icon.
    /// SetStar(0, ...) then hides every star.
    /// </summary>
    protected void SetItemData(ItemVO vo)
    {
        Data = vo;
        SetStar(0, null);
    }

    protected void SetCardData(DeckItemVO vo)
    {
        if (vo == null || exchangeData == null)
        {
            return;
        }

        lb_name.text = DataStr.getString("card.name." + vo.id);
        lb_desc.text = DataStr.getString("card.desc." + vo.id);

        // A description beginning with "@_" is replaced by the card name.
        if (lb_desc.text.StartsWith("@_"))
        {
            lb_desc.text = lb_name.text;
        }

        UpdateCost();

        SetCard();

        SetStar(vo.star, "common_icon_star_small");
    }

    protected void SetEquipData(EquipmentData vo)
    {
        if(vo == null || exchangeData == null)
        {
            return;
        }
        
        lb_name.text = vo.fix_name;
        lb_desc.text = vo.fix_desc;

        UpdateCost();

        SetEquip();

        SetStar(exchangeData.equip.star, "common_icon_star_equipment");
    }

    /// <summary>
    /// Loads the card art at the 126 size from the card asset pool, then routes taps on the trigger
    /// to the card browser.
    /// </summary>
    protected void SetCard()
    {
        if (exchangeData == null || exchangeData.card == null)
        {
            return;
        }

        var cardId = exchangeData.card.imgID.ToString();
        var version = GDSProxy.Instance.GetOTAResVersion(cardId);
        var pool = AssetPoolId.CARD_126;
        otaIcon.SetCardRes(cardId, Card.CardSizeT.SIZE_126_126, version, pool);
        cardDetailsTrigger.onClick = PreviewCardDetails;
    }

    protected void SetEquip()
    {
        if(exchangeData == null || exchangeData.equip == null)
        {
            return;
        }

        otaIcon.SetMiscRes(exchangeData.equip.fix_icon, false, AssetPoolId.EQUIPMENT, true);
        cardDetailsTrigger.onClick = PreviewEquipDetails;
    }

    /// <summary>
    /// Shows the reward count as "x" plus the number. It hides the discount and ad widgets that the
    /// base rendering may have turned on.
    /// </summary>
    protected void LateSetData()
    {
        if (exchangeData == null)
        {
            return;
        }

        rewardCount.text = "x" + exchangeData.reward.count.ToString();
        lb_discount.gameObject.SetActive(false);
        go_ad.SetActive(false);

        ParsePrice();

        // The guild wording is chosen only when Data is set and its guild field is non-zero.
        SetOwnNumber(Data != null && Data.guild != 0);
    }

    /// <summary>
    /// The four own-amount widgets follow showOwnNubmer. When it is off, nothing further is
    /// written.
    /// </summary>
    protected override void SetOwnNumber(bool bForGuild)
    {
        if (exchangeData == null)
        {
            return;
        }

        //Show own resource
        lb_own.gameObject.SetActive(showOwnNubmer);
        lb_ownNumber.gameObject.SetActive(showOwnNubmer);
        ownCurrencyOTATex.gameObject.SetActive(showOwnNubmer);
        ownCurrencySpr.gameObject.SetActive(showOwnNubmer);

        if(!showOwnNubmer)
        {
            return;
        }

        string str = string.Empty;
        if (bForGuild == false)
        {
            str = DataStr.getString("item.youInventoryHave");
        }
        else
        {
            str = DataStr.getString("item.yourGuildHave");
        }

        lb_own.text = str;
        // The amount is wrapped in an NGUI colour tag.
        lb_ownNumber.text = " [ff8800]" + exchangeData.CurrencyAmount + "[-]";

        ParsePrice(ref ownCurrencySpr, ref ownCurrencyTex, ref ownCurrencyOTATex);
    }

    /// <summary>
    /// Stars below starCount are shown and given starName. For example, starCount 3 on a row of 5
    /// shows the first 3 and hides the rest. Null slots are skipped.
    /// </summary>
    protected void SetStar(int starCount, String starName)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            if (stars[i] == null)
            {
                continue;
            }
            stars[i].gameObject.SetActive(i < starCount);
            if (i < starCount)
            {
                stars[i].spriteName = starName;
            }
        }
    }

    // Show card details panel
    private void PreviewCardDetails(GameObject obj)
    {
        if (exchangeData != null && exchangeData.card != null)
        {            
            ApplicationFacade.Instance.SendNotification("showCardBrowserFromExchangeShop", exchangeData.card);
        }
    }

    //show equip detail panel
    private void PreviewEquipDetails(GameObject obj)
    {
        if (exchangeData != null && exchangeData.equip != null)
        {
            // Opens the equipment preview at the trigger's local position, passing a 64 by 64 size
            // vector.
            EquipmentPreview.ShowPreview(obj, exchangeData.equip, false, obj.transform.localPosition, new Vector3(64, 64, 0), obj.transform, null);
        }
    }

    protected override void InitItem()
    {
        base.InitItem();

        // Quantity check: 250 of the resource at a sale price of 60 gives a max of 4, so a change
        // to 5 is refused. If the proxy or data is missing, every value is accepted.
        numberAdjustment.OnValueChangedCheck = (changedValue) =>
        {
            PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;

            if (playerInfoProxy == null || exchangeData == null)
            {
                return true;
            }

            int max = playerInfoProxy.GetResoureByItemCost(exchangeData.itemCost)/exchangeData.GetPriceSale();
            return changedValue <= max;
        };

        // Refused values show a one-button confirmation with the error text.
        numberAdjustment.ValueIsNotLegalCallBack = (changedValue) =>
        {
            var confirmVO = new ConfirmationVO( DataStr.getString("error.10335"),string.Empty, 1);
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmVO);
        };
    }

    /// <summary>
    /// Sets the content.
    /// </summary>
    /// <param name="shopVO">Vo.</param>
    public override void SetContent(ShopVO shopVO)
    {
        // The base call stores the VO, runs FixData and resets the count to its minimum before the
        // exchange-specific rendering.
        base.SetContent(shopVO);

        // A non-exchange VO makes exchangeData null, so RefreshData returns early and the exchange
        // widgets keep their old contents.
        ExchangeItemVO itemVO = shopVO as ExchangeItemVO;
        if(null != itemVO)
        {
            itemVO.FixData();
        }

        exchangeData = itemVO;
    }

    private void UpdateButtonEnable()
    {
        if (exchangeData == null || buyButton == null)
        {
            return;
        }

        // Buying is enabled only when the player can pay for one unit and, if there is a purchase
        // limit, has purchases left.
        buyButton.isEnabled = exchangeData.CurrencyAmount >= exchangeData.GetPriceSale() && HasBroughtBoughtCount();

        UpdateNumberAdjustmentMax();
    }

    public override bool IsThisItem(int itemId)
    {
        if (exchangeData == null)
        {
            return false;
        }

        // Exchange cells are matched by exchangeId, not by item id.
        return exchangeData.exchangeId == itemId;
    }

    public override void SetPurchaselimitLabel(int count)
    {
        if (exchangeData == null)
        {
            return;
        }
        
        exchangeData.bought = count;
        SetPurchaselimitLabel(exchangeData);
    }

    protected override void UpdateNumberAdjustmentMax()
    {
        if (exchangeData == null)
        {
            return;
        }

        // The affordable count is min-ed with baseMax. For example, baseMax 99 with 250 owned at a
        // price of 60 gives a max of 4.
        int currentMax = exchangeData == null ? 0 : exchangeData.CurrencyAmount / exchangeData.GetPriceSale();
        numberAdjustment.Max = Mathf.Min(this.baseMax,currentMax);
        // Re-applies the purchase-limit label with the current bought count after setting the max.
        SetPurchaselimitLabel(exchangeData.bought);
    }

    /// <summary>
    /// 检测是否可买
    /// </summary>
    /// <returns></returns>
    private bool HasBroughtBoughtCount()
    {
        // A missing VO or a limit of zero or below means unlimited. Otherwise, 3 bought against a
        // limit of 3 returns false.
        if(shopVO == null || shopVO.purchaselimit <= 0)
        {
            return true;
        }

        return shopVO.bought < shopVO.purchaselimit;
    }
}
