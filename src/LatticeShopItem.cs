/*
 * Grid-style cell that renders an exchange offer as a reward icon with an "owned / cost" price
 * line. The whole cell acts as its buy button.
 */
using UnityEngine;

public class LatticeShopItem : BaseShopItem
{
    #region inspector::parameters
    [SerializeField]
    private UILabel lab_price;

    [SerializeField]
    private CommonReward shopItem;
    #endregion

    private readonly string splitSymbol = " / ";

    protected ExchangeItemVO shopVO { get;set; }

    /// <summary>
    /// Returning the cell itself makes BaseShopItem.Start attach the click handler to the entire
    /// cell.
    /// </summary>
    protected override GameObject buyButton
    {
        get
        {
            return this.gameObject;
        }
    }

    #region private::logic
    /// <summary>
    /// 价格为背包中拥有 1/2
    /// </summary>
    /// <param name="cost"></param>
    private void SetPriceLable(ItemCost cost )
    {
        // With no cost, the price text is cleared.
        if (cost == null)
        {
            lab_price.text = null;
            return;
        }

        ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        if( itemProxy != null )
        {
            int hasCount = itemProxy.GetItemCount(cost.costId);
            // Shows the owned count over the unit cost, for example "7 / 3".
            lab_price.text = hasCount.ToString() + splitSymbol + cost.costCount.ToString();
        }
    }

    /// <summary>
    /// 设置展示的物品
    /// </summary>
    /// <param name="itemVO"></param>
    private void SetShopItem(ExchangeItemVO itemVO)
    {
        SimpleShopItemVO simpleVO = itemVO.GetSimpleShopVO();
        shopItem.SetContentCustomly(simpleVO.itemType, simpleVO.itemId, simpleVO.itemCount, true, true, true, false, false);
    }
    #endregion

    #region public::logic
    /// 设置数据
    protected sealed override void SetInnerContent(ExchangeItemVO itemVO)
    {
        // The VO is stored before the null check, so RefreshContent re-renders the same one later,
        // or does nothing on null.
        shopVO = itemVO;
        if( itemVO == null )
            return;
        SetPriceLable(itemVO.itemCost);
        SetShopItem(itemVO);
    }
    
    /// <summary>
    /// 更新物品
    /// </summary>
    public override void RefreshContent()
    {
        // Re-renders from the stored VO so the owned count in the price line is re-read.
        SetInnerContent(this.shopVO);
    }
    #endregion
}
