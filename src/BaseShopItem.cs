/*
 * Abstract shop cell. SetContent stores the VO and sends it, by its runtime type, to an
 * overridable SetInnerContent overload that subclasses use to render it. Start wires the
 * subclass-supplied buy button so that a tap raises OnBuyItemClick with the stored VO. Listeners
 * such as a shop table subscribe to that event to open a purchase panel.
 */
using System;
using UnityEngine;

/// <summary>
/// 商品基类
/// 数据提供：<see cref="shopVO"/>
/// 交互功能：<see cref="OnBuyItemClick"/>,当玩家点击购买按钮后触发该事件，并传入当前商品数据
/// </summary>
public abstract class BaseShopItem: MonoBehaviour
{
    /// <summary>
    /// 玩家购买商品的事件
    /// </summary>
    public event Action<ShopVO> OnBuyItemClick;

    /// <summary>
    /// 刷新购物界面的商品
    /// </summary>
    public abstract void RefreshContent();

    /// <summary>
    /// 购买按钮
    /// </summary>
    protected abstract GameObject buyButton { get; }

    /// <summary>
    /// 商品数据
    /// </summary>
    protected virtual ShopVO shopVO { get; set; }

    /// <summary>
    /// <param name="shopVO">商品的数据类型必须是物品，兑换物品，公会物品中的任何一种类型</param>
    /// </summary>
    public void SetContent(ShopVO shopVO)
    {
        this.shopVO = shopVO;

        // Each VO type goes to its own overload. A VO that matches none of the checks is still
        // stored but nothing is rendered.
        if( shopVO is ItemVO)
        {
            SetInnerContent(shopVO as ItemVO);
        }
        else if(shopVO is ExchangeItemVO)
        {
            SetInnerContent(shopVO as ExchangeItemVO);
        }
        else if(shopVO is GuildItemVO)
        {
            SetInnerContent(shopVO as ExchangeItemVO);
        }
    }

    protected virtual void SetInnerContent(ItemVO itemVO)
    {

    }

    protected virtual void SetInnerContent(ExchangeItemVO itemVO)
    {

    }

    protected virtual void SetInnerContent(GuildItemVO itemVO)
    {

    }

    #region life
	protected virtual void Start () 
    {
        if(buyButton != null)
        {
            // Wiring happens only in Start, so buyButton must resolve by then. A null button
            // leaves the cell with no click handler.
            UIEventListener.Get(buyButton).onClick = BuyItem;
        }
	}
    #endregion

    #region private::logic
    /// <summary>
    /// 购买商品（转到购买界面）
    /// </summary>
    /// <param name="go"></param>
    private void BuyItem(GameObject go)
    {
        // Nothing happens when no listener has subscribed. The argument is whatever SetContent
        // last stored.
        if(OnBuyItemClick != null)
        {
            OnBuyItemClick(shopVO);
        }
    }
    #endregion
}
