/*
 * Receives a generic shop VO and passes it on only when it is an ExchangeItemVO.
 */
using DeckCard = Card;
using UnityEngine;

public class ExchangeShopCardNew : MonoBehaviour
{
    /// card 显示元素对象
    public DeckCard card;                                      

    /// 兑换数量文本元素
    public UILabel lab_price;

    public void SetContent(ShopVO shopVO)
    {
        // Any other VO type, or null, returns without touching the display.
        ExchangeItemVO itemVo = shopVO as ExchangeItemVO;
        if (itemVo == null)
        {
            return;
        }
        SetContent(itemVo);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="vo"></param>
    private void SetContent(ExchangeItemVO vo)
    {
    }
}
