/*
 * Grid shop screen. SetContent destroys the old cells, builds one cell per VO from shopItemPrefab
 * and wires each cell's buy event to a single shared sell panel. The table remembers the VO of the
 * cell last tapped, and when the panel confirms, it sends a "buy_item" notification with that VO
 * and the chosen count. Passing onlyRefresh re-renders the existing cells instead of rebuilding
 * them.
 */
using UnityEngine;
/// <summary>
/// 格子类型的商店界面
/// 该界面可以展示所有格子类型的商店物品，并具有购买操作的商店界面
/// </summary>
public class LatticesTypeShopTable : BaseShopTable
{
    #region param::inspector
    [SerializeField]
    private GameObject itemRoot;

    [SerializeField]
    private ItemSellView sellboxPrefab;         //购买面板

    [SerializeField]
    private UIDraggablePanel dragPanel;
    #endregion

    /// <summary>
    /// Created once on the first full SetContent and reused afterwards. Its OnBuyClick is
    /// subscribed only at creation, so BuyItem is not attached twice.
    /// </summary>
    private ItemSellView sellBox;               //购买面板
    private BaseShopItem[] allItems;            //商店中所有的物品
    private ShopVO curShopVO;                   //当前购买界面商品的数据

    #region public::logic
    /// <summary>
    /// <para>创建各种商店物品单元</para>
    /// <para>创建购买面板</para>
    /// </summary>
    /// <param name="exchangeCardVOs"></param>
    /// <param name="onlyRefresh"></param>
    public void SetContent( ShopVO[] exchangeCardVOs, bool onlyRefresh = false)
    {
        // Refreshing skips destruction and the scroll reset, so cells and scroll position are
        // kept.
        if (onlyRefresh)
        {
            RefreshContent();
            return;
        }

        Release();
        ResetView();

        if (sellBox == null)                   //创建购买面板
        {
            sellBox = NGUITools.AddChild(this.gameObject, sellboxPrefab.gameObject).GetComponent<ItemSellView>();
            sellBox.OnBuyClick += BuyItem;
        }

        // The panel stays hidden until a cell is tapped.
        sellBox.ShowIn(false);                  //先隐藏面板

        int count = exchangeCardVOs != null ? exchangeCardVOs.Length : 0;
        if (count > 0)
        {
            allItems = new BaseShopItem[count];
            for (int i = 0; i < count; i++)
            {
                // Each cell's buy tap goes to ShowBuyPanel, which records its VO for the later
                // purchase.
                var item = NGUITools.AddChild(itemRoot, shopItemPrefab.gameObject).GetComponent<BaseShopItem>();
                item.OnBuyItemClick += ShowBuyPanel;                        //购买物品逻辑处理（弹出购买界面）
                item.SetContent(exchangeCardVOs[i]);

                // The prefab must carry a UIDragPanelContents component, so that dragging a cell
                // scrolls the panel.
                item.GetComponent<UIDragPanelContents>().draggablePanel = dragPanel;
                allItems[i] = item;
            }
        }

        itemRoot.GetComponent<UITable>().repositionNow = true;
        // The table is repositioned first, and the scroll reset is issued again after the delay so
        // it applies to the laid-out table.
        FPSDisplay.SetTimeout(20, () => RepositionDragPanel());    // Waiting for table inner components to reset
    }

    /// <summary>
    /// 刷新所有商店物品的数据
    /// </summary>
    public void RefreshContent()
    {
        // Each cell re-reads its own data through its RefreshContent override.
        if(allItems != null)
        {
            foreach(var item in allItems)
            {
                item.RefreshContent();
            }
        }
    }

    /// <summary>
    /// 移除滚动界面组件
    /// </summary>
    public void Release()
    {
        Clear();
    }

    /// <summary>
    /// 移除滚动界面
    /// </summary>
    private void Clear()
    {
        if( itemRoot == null )
        {
            return;
        }

        // DestroyImmediate is needed here because Destroy defers removal, leaving childCount
        // unchanged and the loop never ending.
        while( itemRoot.transform.childCount > 0 )
        {
            GameObject.DestroyImmediate(itemRoot.transform.GetChild(0).gameObject);    // Clear
        }
    }

    /// <summary>
    /// 重置滚动界面到最顶端
    /// </summary>
    private void ResetView()
    {
        if( dragPanel != null )
        {
            dragPanel.resetPosition = true;
        }
    }
    #endregion

    #region callback::logic
    /// <summary>
    /// 展示购买界面
    /// <param name="shopVo">购买物品的对象数据</param>
    /// </summary>
    void ShowBuyPanel( ShopVO shopVo )
    {
        curShopVO = shopVo;
		// Only exchange VOs reach the sell panel. For any other type it receives null.
		ExchangeItemVO itemVo = shopVo as ExchangeItemVO;
        sellBox.SetContent(itemVo);
    }

    /// <summary>
    /// 执行购买
    /// </summary>
    /// <param name="count"></param>
    void BuyItem(int count)
    {
        // Buys whatever VO was last shown in the panel, with the count the panel reports.
        ApplicationFacade.Instance.SendNotification("buy_item", new BuyItem(curShopVO, count));
    }

    public void RepositionDragPanel()
    {
        dragPanel.resetPosition = true;
    }
    #endregion
}
