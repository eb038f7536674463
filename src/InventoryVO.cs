/*
 * Keeps a player's inventory data, and fixData folds specialItems into properties so that callers
 * read one array.
 */
using System;
using System.Collections.Generic;

public class InventoryVO : BaseVO
{
    public int slotNum;
    public QuestRewardNewVO[] properties;
    public QuestRewardNewVO[] specialItems;
    public Dictionary<string, int> slotCost;

    public int[] numbersOfGlobal;

    #region 为了兼容之前的接口格式
    public void fixData()
    {
        // When properties is null or empty, specialItems replaces it outright and may itself be
        // null.
        if (null == properties || (null != properties && properties.Length == 0))
        {
            properties = specialItems;
            return;
        }

        if (null != specialItems && specialItems.Length > 0)
        {
            // The specials go first. With 2 specials and 3 properties, indexes 0–1 hold the
            // specials and 2–4 hold the properties, and then specialItems is cleared.
            QuestRewardNewVO[] a = new QuestRewardNewVO[properties.Length + specialItems.Length];
            specialItems.CopyTo(a, 0);
            properties.CopyTo(a, specialItems.Length);
            properties = a;
            specialItems = null;
        }
    }
    #endregion
}
