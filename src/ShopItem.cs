/*
 * Shop row for a single priced item. Assigning Data renders the name, description, owned amount,
 * discount badge, price and icon. It also starts the discount countdown and applies the purchase
 * limit. A NumberAdjustmentController holds the chosen quantity, and every change re-prices the
 * row. Its max comes from baseMax, clamped by the remaining purchase limit or by 1 to 99.
 * Subclasses hook in through DataSetted, InitItem, SetOwnNumber, UpdateCost and
 * UpdateNumberAdjustmentMax. They must call SetContent or assign Data before anything that reads
 * mData.
 */
using System;
using PrideRo;
using UnityEngine;

/// <summary>
/// 物品条目
/// </summary>
public class ShopItem : MonoBehaviour
{
    /// <summary>
    /// Receives the row's VO and the currently selected quantity when Buy runs.
    /// </summary>
    public delegate void BuyHandle(ShopVO item, int count);

    public UILabel inputCount;
    public UILabel lb_name;
    public UILabel lb_desc;
    public UILabel lb_own;
    public UILabel lb_price;
    public UILabel lb_finalPrice;
    public UILabel lb_discount;
    public UILabel lb_downcount;
    public GameObject go_ad;
    public UISprite costIcon;
    public EXT_UITexture cost_Texture;
    public OTA_UITexture cost_OTA;     
    public EXT_UITexture icon;
    public OTA_UITexture otaIcon;
    public DownCounting go_timer;
    //Model

    protected ShopVO shopVO;
    protected ItemVO mData;

    //Logic
    private int price;
    private int finalPrice;
    private ItemCost itemCost;

    private BuyItem buyItemData;

    public BuyHandle buyHandler;
    public GameObject go_amount;
    [SerializeField] protected NumberAdjustmentController numberAdjustment;

    public UILabel lab_purchaselimit;
    protected const int SHOP_ITEM_MIN = 1;
    protected const int SHOP_ITEM_MAX = 99;

    /// <summary>
    /// Changing baseMax immediately re-applies the quantity max through the overridable
    /// UpdateNumberAdjustmentMax.
    /// </summary>
    private int max = SHOP_ITEM_MAX;
    public int baseMax
    {
        get{ return max; }
        set { max = value; UpdateNumberAdjustmentMax(); } 
    }

    /// <summary>
    /// The count control is set up before InitItem, so subclasses can add their own checks on top.
    /// go_timer and numberAdjustment must be assigned in the inspector.
    /// </summary>
    public void Start()
    {
        SetNumberAdjustment();

        go_timer.updateHandler += OnTimerBeat;

        InitItem();
    }

    void OnDisable()
    {
        TextureHelper.UnloadTexture(icon);
    }

    protected virtual void SetNumberClamp(int max, int min = SHOP_ITEM_MIN)
    {
       
    }

    private void SetNumberAdjustment()
    {
        numberAdjustment.Min = SHOP_ITEM_MIN;
        // Every quantity change re-prices the row.
        numberAdjustment.OnValueChanged = (int value) =>
        {
            UpdateCost();
        };

        //初始化数量
        numberAdjustment.SetCurrent( SHOP_ITEM_MIN );
    }

    /// <summary>
    /// Gets or sets the itemShopVO.
    /// </summary>
    /// <value>The itemshopvo.</value>
    public ShopVO itemShopVO
    {
        get
        { 
            return shopVO; 
        }
        // Assigning through this property also runs DataSetted. SetContent writes the field
        // directly and skips it.
        set
        { 
            shopVO = value; 
            DataSetted(); 
        } 
    }

    protected virtual void DataSetted()
    {
        if (shopVO is ItemVO)
        {
            Data = shopVO as ItemVO;
        }
    }

    /// <summary>
    /// The base version reads mData, so it must only run after Data is set.
    /// </summary>
    protected virtual void SetOwnNumber( bool bForGuild )
    {
	    string str = string.Empty;
	    if (bForGuild == false)
	    {
            str = DataStr.getString("item.youInventoryHave");
	    }
	    else
	    {
            str = DataStr.getString("item.yourGuildHave");
	    }
	    lb_own.text = str + " [ff8800]" + mData.itemCount + "[-]";
    }

    public ItemVO Data
    {
        get
        {
            return mData;
        }
        set
        {
            mData = value;

            // Price widgets are set up from shopVO, not from the value being assigned. In the
            // SetContent path, shopVO is set first.
            ParsePrice( ref costIcon, ref cost_Texture, ref cost_OTA );
            
            lb_name.text = DataStr.getString("item.name." + mData.itemId);
            lb_desc.text = DataStr.getString("item.desc." + mData.itemId);
            
            // A description starting with "@_" is replaced by the item name.
            if (lb_desc.text.StartsWith("@_"))
            {
                lb_desc.text = lb_name.text;
            }

            bool bForGuild = (mData.guild != 0);
            SetOwnNumber(bForGuild);


            // Discount badge as a percentage of the normal price: a discount of 30 on a normal
            // price of 120 gives 25, shown as "-25%". The cast truncates.
            int storePercent = (int)((mData.discount * 100.0f) / mData.GetPriceNormal());
            Utils.SetLabel(lb_discount, "-" + storePercent + "%");
            
            UpdateCost();

            setIcon();
            // Only a discounted item shows the ad badge and starts the countdown label.
            bool atDiscount = mData.AtDiscount();
            go_ad.SetActive(atDiscount);

            if (atDiscount == true)
            {
                go_timer.timeSecs = mData.GetDiscountDown();
                _UpdateTimer();
            }

            SetPurchaselimitLabel(mData);
        }
    }

    protected virtual void InitItem() { }

    public void setIcon()
    {
        if (mData == null )
        {
            return;
        }

        string path = string.Empty;
        // Items on the remote-resource list take the VO's imageName if present, otherwise the
        // configured path. Other items load a local texture by id.
        if(ResourcePathConfig.IsOTAItem(mData.itemId))
        {
            if (!string.IsNullOrEmpty(mData.imageName))
            {
                path = mData.imageName;
            }
            else
            {
                string preset = string.Empty;
                string localIconFolder = string.Empty;
                ResourcePathConfig.ItemPathConfig(1, mData.itemId, ref preset, ref localIconFolder, ref path);
            }
            // Auto-release is turned off for paths containing that exact token and on for all
            // others.
            otaIcon.GetComponent<EXT_UITexture>().autoRelease = !path.Contains("item_10037");
            otaIcon.SetMiscRes(path, false, AssetPoolId.SHOP);
        }
        else
        {
            path = TextureManager.Instance.GetItemPath(mData.itemId.ToString());
            icon.setTexturePath(path , false);
        }
    }

    public void ParsePrice()
    {
        ParsePrice(ref costIcon, ref cost_Texture, ref cost_OTA);
    }

    /// <summary>
    /// Fills the given cost widgets from shopVO.itemCost. Subclasses pass their own widgets to show
    /// a second currency icon.
    /// </summary>
    protected void ParsePrice(ref UISprite costIcon, ref EXT_UITexture costTex, ref OTA_UITexture costOTATex )
    {
        if (shopVO != null && shopVO.itemCost != null)
        {
            this.itemCost = shopVO.itemCost;

            // Normal costs show a sprite named from the cost tag, and item costs show the item's
            // texture. Any other type leaves the widgets' visibility untouched.
            switch (this.itemCost.type)
            {
                case ItemCostType.Normal:
                    costIcon.gameObject.SetActive(true);
                    costTex.gameObject.SetActive(false);
                    costIcon.spriteName = "common_icon_" + this.itemCost.costTag;
                    break;

                case ItemCostType.Item:
                    int itemID = this.itemCost.costId;
                    costIcon.gameObject.SetActive(false);
                    costTex.gameObject.SetActive(true);
                    
                    if (ResourcePathConfig.IsOTAItem(itemID))
                    {
                        // 道具需要添加 iconpath 下的装备、卡牌等信息
                        string preset = string.Empty;
                        string localIconFolder = string.Empty;
                        string otaName = string.Empty;
                        ResourcePathConfig.ItemPathConfig(1, itemID, ref preset, ref localIconFolder, ref otaName);
                        costOTATex.SetMiscRes(otaName, false, AssetPoolId.SHOP);
                    }
                    else
                    {
                        costTex.setTexturePath(TextureManager.Instance.GetItemPath(itemID.ToString()), false);
                    }
                    
                    break;
            }

            // Runs after either case so the sprite's size matches its new name.
            costIcon.MakePixelPerfect();
        }
        else
        {
            // A missing cost clears the cached cost.
            itemCost = null;
        }

    }

    /// <summary>
    /// 切换数量显示
    /// </summary>
    /// <param name="hide"></param>
    public void HideAmount(bool hide = true)
    {
        if (go_amount != null)
        {
            go_amount.SetActive(!hide);
        }
    }

    void Buy()
    {
        SoundHelper.PlaySFX("UI/Button/Tap");
        
        if(buyHandler != null)
        {
            buyHandler(shopVO, numberAdjustment.CurrentValue);
        }
        
        // The notification is sent even when buyHandler is set, so both paths receive the
        // purchase.
        ApplicationFacade.Instance.SendNotification( "buy_item", new BuyItem(shopVO,numberAdjustment.CurrentValue));
    }

    /// <summary>
    /// 更新商品价格显示
    /// </summary>
    public virtual void UpdateCost()
    {
        if (shopVO == null)
        {
            return;
        }

        // Both prices scale with the selected quantity: normal 50, sale 40 and a count of 3 show
        // 150 and 120.
        int currentValue = numberAdjustment.CurrentValue;
        Utils.SetLabel(lb_price, shopVO.GetPriceNormal()*currentValue);
        Utils.SetLabel(lb_finalPrice, shopVO.GetPriceSale()*currentValue);
    }

    public virtual void SetContent(ShopVO shopVO)
    {
        if (shopVO != null)
        {
            //修复数据
            shopVO.FixData();
        }

        // Stored before Data is assigned, because the Data setter reads shopVO for the price.
        this.shopVO = shopVO;

        if (shopVO is ItemVO)
        {
            ItemVO vo = shopVO as ItemVO;
            //修复数据
            vo.FixData();

            this.Data = vo;
        }

        // Every new VO starts the quantity back at the minimum.
        numberAdjustment.SetCurrent(numberAdjustment.Min);
    }

    public virtual void RefreshContent()
    {
        if(Data == null)
        {
            return;
        }

        // Reloads the item from ItemProxy by id, then assigns Data to itself so the setter
        // re-renders with the fresh counts.
        Data = ((ItemProxy)ApplicationFacade.Instance.RetrieveProxy("ItemProxy")).FindItem(Data.itemId);
        Data.FixData();

        //rerender
        Data = Data;
    }

    public void OnTimerBeat(object sender, SimpleEventArgs args)
    {
        _UpdateTimer();

        // When the countdown reaches zero, the ad badge is hidden and the price redrawn.
        if (go_timer.timeSecs == 0)
        {
            _StopAd();
        }
    }

    void _StopAd()
    {
        UpdateCost();
        go_ad.SetActive(false);
    }

    void _UpdateTimer()
    {
        Utils.SetLabel(this.lb_downcount, this.go_timer.GetFormatTimerWithDay());
        // Under 3600 seconds left the countdown turns yellow, otherwise cyan.
        lb_downcount.color = (go_timer.timeSecs < 3600) ? Color.yellow : Color.cyan;
    }

    // 检测是否可买
    private bool CheckMax(int cost)
    {
        // A baseMax of 0 means no cap, so no cost exceeds it.
        if( baseMax != 0 )
        { 
            return cost > baseMax; 
        }
        return false;
    }

    #region 购买限制
    /// <summary>
    /// 显示和隐藏并计算数量购买限制
    /// </summary>
    protected void SetPurchaselimitLabel(ShopVO data)
    {
        if (lab_purchaselimit == null || data == null)
        {
            return;
        }

        // Remaining purchases: a limit of 10 with 4 bought leaves 6.
        int validLimit = data.purchaselimit - data.bought;
        bool hasLimit = data.purchaselimit > 0;
        lab_purchaselimit.gameObject.SetActive(hasLimit);

        if (hasLimit)
        {
            lab_purchaselimit.text = DataStr.getString("item.purchase.restriction", validLimit);
            // With a limit, the max becomes baseMax clamped into the range from the minimum to the
            // remaining count. For example, baseMax 99 with 6 left gives 6.
            numberAdjustment.Max = Mathf.Clamp(baseMax, numberAdjustment.Min, validLimit);
        }
        else
        {
            // Without a limit, baseMax is kept within 1 to 99.
            numberAdjustment.Max = Mathf.Clamp(baseMax, SHOP_ITEM_MIN, SHOP_ITEM_MAX);
        }
    }

    protected string GetPurchaselimitDataStr
    {
        get
        {
            return DataStr.getString("item.purchase.restriction") + " : ";
        }
    }

    public virtual void SetPurchaselimitLabel(int count)
    {
        // Records the new bought count on the item before redrawing the limit. Data must be set.
        Data.bought = count;
        SetPurchaselimitLabel(mData);
    }
    #endregion


    public virtual bool IsThisItem(int itemId)
    {
        // Rows match on item id. A row with no data matches nothing.
        return Data != null && Data.itemId == itemId;
    }

    protected virtual void UpdateNumberAdjustmentMax()
    {
        // The base row applies baseMax as is. The exchange subclass narrows it by what the player
        // can afford.
        numberAdjustment.Max = baseMax;
    }

}
