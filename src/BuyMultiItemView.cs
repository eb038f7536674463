/*
 * Runs a quantity-based purchase popup for one item. SetContent looks up the item, fills its texts
 * and icon, sets the quantity range and purchase limit, then prices the starting amount. Each
 * change of the quantity control updates the count label, the total price and the advert. BuyClick
 * reads the quantity back from the count label and then takes one of two paths. It opens the
 * payment flow when the currency is short; otherwise it buys through a one-shot callback or the
 * item proxy.
 */
using System;
using PrideRo;
using UnityEngine;

public class BuyMultiItemView : MonoBehaviour {
    private ItemVO itemData;
    private BuyMultiItemMessageVO viewData;

    public EXT_UITexture icon;
    public OTA_UITexture otaIcon;
    public UILabel name;
    public UILabel desc;
    public UILabel num;

    public GameObject UseButton;
    public GameObject closeObj;
    public Transform transItemBG;
    public UILabel totalPrice;
    public UILabel buyLabel;

    public UILabel lab_message;
    public UILabel lab_purchaseLimit;
    public UILabel currentCount;
    public Advertisement advertisement;

    private Vector3 priceLablePos = new Vector3(50.5f, 0, -10);
    private Vector3 buyLablePos = Vector3.right*98;
    private Vector3 itemBGSca = new Vector3(259, 42, 1);

    [SerializeField]
    private NumberAdjustmentController numberAdjustment;

    public event EventHandler<EventArgs> closeHandler;

    /// <summary>
    /// Set from the view data's buy event and cleared after one use.
    /// </summary>
    public Action<int> OnBuyClick;

    void Awake() {
        UIEventListener.Get(UseButton).onClick = BuyClick;
        numberAdjustment.OnValueChanged = (int curValue) => {
            currentCount.text = curValue.ToString();
            UpdateCost();
        };
        advertisement.TimeUpEvent += AdvertisementTimeUp;
    }

    public void UpdateCost() {
        int count = numberAdjustment.CurrentValue;
        Utils.SetLabel(totalPrice, itemData.GetPriceSale()*count);
        advertisement.ShowAD(itemData, count);
    }

    void RepositionButtonLabel() {
        // Layout offsets grow with the buy label's length, never under 4 characters. With a
        // 6-character label the price x is 50.5 - 72 = -21.5 when discounted or 50.5 - 90 = -39.5
        // otherwise. The buy label x is 98 - 36 = 62 and the background width is 259 - 72 = 187.
        int min = Mathf.Max(4, buyLabel.text.Length);
        if (itemData.AtDiscount()) {
            totalPrice.transform.localPosition = priceLablePos - Vector3.right*12*min;
        } else {
            totalPrice.transform.localPosition = priceLablePos - Vector3.right*15*min;
        }
        buyLabel.transform.localPosition = buyLablePos - Vector3.right*6*min;
        transItemBG.localScale = itemBGSca - Vector3.right*12*min;
    }

    public void onCloseClick() {
        if (closeHandler != null)
            closeHandler(this, null);
    }

    public void SetContent(BuyMultiItemMessageVO viewData) {
        this.viewData = viewData;
        itemData = ((ItemProxy) ApplicationFacade.Instance.RetrieveProxy(ItemProxy.NAME)).FindItem(viewData.itemId);
        if (viewData.buyEvent != null) {
            OnBuyClick = viewData.buyEvent;
        }
        name.text = DataStr.getString("item.name." + itemData.itemId);
        desc.text = DataStr.getString("item.desc." + itemData.itemId);
        int buyCount = Mathf.Max(itemData.buyContent, 1);
        num.text = "x" + buyCount;
        // A description whose text starts with "@_" is replaced by the item name.
        if (desc.text.StartsWith("@_")) {
            desc.text = name.text;
        }
        if (ResourcePathConfig.IsOTAItem(itemData.itemId)) {
            string iconPath = string.Empty;
            string texturePath = string.Empty;
            string bundlePath = string.Empty;
            // Only the bundle path filled by this call is used for the OTA icon.
            ResourcePathConfig.ItemPathConfig(1, itemData.itemId, ref iconPath, ref texturePath, ref bundlePath);
            otaIcon.SetMiscRes(bundlePath);
        } else {
            icon.setTexturePath(TextureManager.Instance.GetItemPath(itemData.itemId.ToString()));
        }

        //加一个信息。
        lab_message.text = viewData.showMessage;

        //选择修正
        numberAdjustment.Max = viewData.maxBuyCount == 0 ? 999 : viewData.maxBuyCount;
        // A zero in the view data means no bound was given, so the maximum falls back to 999 and
        // the minimum to 1. The control then starts at that minimum.
        numberAdjustment.Min = viewData.minBuyCount == 0 ? 1 : viewData.minBuyCount;
        numberAdjustment.SetCurrent(numberAdjustment.Min);
        currentCount.text = numberAdjustment.CurrentValue + "";

        UpdateCost();

        RepositionButtonLabel();

        SetPurchaseLimit(itemData.purchaselimit, itemData.bought);
    }

    private void AdvertisementTimeUp() {
        // Recomputes the price from the count label without calling ShowAD again.
        int count = int.Parse(currentCount.text);
        Utils.SetLabel(totalPrice, itemData.GetPriceSale()*count);
    }

    void SetPurchaseLimit(int maxCount, int currentCount) {
        if (maxCount <= 0) {
            lab_purchaseLimit.text = null;
        } else {
            lab_purchaseLimit.text = currentCount + " / " + maxCount;
            // The limit can only lower the maximum. With a limit of 5, 3 already bought and a
            // maximum of 999, the control allows at most 2.
            numberAdjustment.Max = Mathf.Min(numberAdjustment.Max, maxCount - currentCount);
        }
    }

    public void BuyClick(GameObject obj) {
        SoundHelper.PlaySFX(ResourcePath.BUTTON_CLICK_SFX);
        onCloseClick();
        // The quantity comes from the label that the value-change handler keeps in step with the
        // control.
        int buyCount = Convert.ToInt32(currentCount.text);
        int totalPrice = itemData.GetPriceSale()*buyCount;
        PlayerInfoProxy infoProxy = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
        int cost = infoProxy.GetResourceByName(itemData.GetCostType());
        // When the player's balance of the item's cost currency is below the total, the payment
        // flow opens and nothing is bought.
        if (cost < totalPrice) {
            PaymentProxy paymentProxy = ApplicationFacade.Instance.RetrieveProxy(PaymentProxy.NAME) as PaymentProxy;
            paymentProxy.Payouts(null);
            return;
        }
        if (OnBuyClick != null) {
            OnBuyClick(buyCount);
            // Cleared after firing, so one purchase invokes the callback once.
            OnBuyClick = null;
        } else {
            ItemProxy itemProxy = PureMVC.Patterns.Facade.Instance.RetrieveProxy(ItemProxy.NAME) as ItemProxy;
            string buyNotifyStr = viewData.onBuyCallbackNotify;
            itemProxy.BuyItems(itemData.itemId, buyCount, 0, buyNotifyStr, viewData.BuySuccessEvent);
        }
    }
}
