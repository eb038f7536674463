/*
 * Purchase panel for items bought with a counted cost. It starts from a cap of 99 and narrows it
 * by the remaining purchase limit. It narrows it again by how many units the player's stock of the
 * cost item can pay for. It shows both the remaining limit and the owned amount.
 */
using UnityEngine;
/// <summary>
/// 购买类型的商品
/// </summary>
public class BuyItemView : ItemSellView
{
    #region inspector::parameters
    [SerializeField]
    private UILabel lab_purchaseLimit;          //数量购买限制

    [SerializeField]
    private UILabel lab_inventoryHas;           //库存剩余
    #endregion

    protected override int MAX_SELL_COUNT
    {
        get
        {
            return 99;
        }
    }

    protected override void HandlerShopVO(ShopVO shopItemVO)
    {
        SetPurchaseLimitLable(shopItemVO.bought,shopItemVO.purchaselimit);          //刷新购买限制界限
        SetBuyMaxCount(shopItemVO.itemCost);                                        //刷新库存
    }

    #region private::logic
    /// <summary>
    /// 更新显示数量购买限制
    /// </summary>
    private void SetPurchaseLimitLable(int curTimes, int limit)
    {
        bool hasLimit = limit > 0;
        lab_purchaseLimit.gameObject.SetActive(hasLimit);

        if(hasLimit)
        {
            // Remaining purchases, floored at zero: a limit of 5 with 7 already bought gives 0
            // rather than -2.
            int validLimit = limit - curTimes;
            validLimit = validLimit < 0 ? 0 : validLimit;

            SetNumberAdjustmentMax(validLimit);                                 
            lab_purchaseLimit.text = DataStr.getString("item.purchase.restriction",validLimit);
        }
    }

    /// <summary>
    /// 设置购买数量
    /// </summary>
    private void SetBuyMaxCount(ItemCost itemcost)
    {
        // Without a cost, the stock cap and the owned-amount label are left as they were.
        if (itemcost == null)
        {
            return;
        }

        ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        if (itemProxy != null)
        {
            int hasCount = itemProxy.GetItemCount(itemcost.costId);

            //根据代价计算这次购买数量
            int canBuyMax = hasCount / itemcost.costCount;                                      
            SetNumberAdjustmentMax(canBuyMax);

            SetInventroyHasCount(hasCount);
        }
    }
    
    /// <summary>
    /// 设置检查购买数量
    /// </summary>
    /// <param name="max"></param>
    private void SetNumberAdjustmentMax( int max )
    {
        // Clamping the current max means each call can only lower it. With max 99 and 3 purchases
        // left the max becomes 3; then a stock cap of 2 gives Mathf.Clamp(3, 0, 2) = 2. The
        // selected count is reset to 1 after every change.
        int numberMax = numberAdjust.Max;
        numberMax = Mathf.Clamp(numberMax, 0, max);
        numberAdjust.Max = numberMax;
        numberAdjust.SetCurrent(1);
    }

    /// <summary>
    /// 根据购买物品的数量显示库存中有的数量
    /// </summary>
    /// <param name="amount"></param>
    private void SetInventroyHasCount(int amount)
    {
        lab_inventoryHas.text = DataStr.getString("item.youInventoryHave") + amount.ToString();
    }
    #endregion
}
