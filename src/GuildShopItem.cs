/*
 * Guild variant of the exchange cell. It writes the own-amount label from the reward item's count
 * and then hides it, and it matches cells by the guild VO's item id.
 */
using UnityEngine;

public class GuildShopItem : ExchangeShopItem
{
        // helper function to set own resource & name
    protected override void SetOwnNumber(bool bForGuild)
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
        lb_own.text = str;

        int count = 0;
        // Without an item reward the shown count is 0.
        if (null != exchangeData
            && null != exchangeData.item)
        {
            count = exchangeData.item.itemCount;
        }
        lb_ownNumber.text = " [ff8800]" + count + "[-]";

        lb_own.gameObject.SetActive(false);
        lb_ownNumber.gameObject.SetActive(false);
    }

    public override bool IsThisItem(int itemId)
    {
        // Matches on itemId of a GuildItemVO. For any other VO type it returns false.
        GuildItemVO vo = eData as GuildItemVO;
        return null != vo &&
            itemId == vo.itemId;
    }
}
