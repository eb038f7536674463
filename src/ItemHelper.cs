/*
 * Parses item strings of the form "type_subtype[:specialType]:count" into BaseItemVO objects, and
 * comma-separated lists into arrays. It can merge the array by type and subtype. Item configs come
 * from the ItemProxy registered on ApplicationFacade, and names come from the DataStr string
 * table.
 */
using System;
using System.Linq;
using CommonlyVO;
using Object = UnityEngine.Object;

public static class ItemHelper
{
    #region Get ItemVo

    /// <summary>
    /// Looked up by name on every access; the as-cast gives null if the registered proxy is not an
    /// ItemProxy.
    /// </summary>
    private static ItemProxy itemProxy
    {
        get
        {
            return ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
        }
    }

    public static ItemVO GetItemConfig(int _itemId)
    {
        ItemVO _itemVo = itemProxy.FindItem(_itemId);

        return _itemVo;
    }

    public static string GetItemName(int _type, int _itemId)
    {
        // The key is built from the id alone; for example, id 1001 reads "item.name.1001".
        return DataStr.getString("item.name." + _itemId);
    }

    #endregion

    #region Get BaseItemVo

    /// <summary>
    /// 获取ItemVO 数组
    /// </summary>
    /// <param name="_itemStrs"></param>
    /// <returns></returns>
    public static BaseItemVO[] GetBaseItemVos(string[] _itemStrs)
    {
        if (_itemStrs == null || _itemStrs.Length == 0) return null;

        // Each string is parsed on its own; null or empty entries become null elements, and one
        // malformed entry throws and aborts the whole array.
        return Array.ConvertAll(_itemStrs, delegate (string _str) { return GetBaseItemVoFormString(_str); });
    }

    /// <summary>
    /// 根据String类型获取对应的ItemVo
    /// </summary>
    /// <param name="_itemStr"></param>
    /// <returns></returns>
    public static BaseItemVO GetBaseItemVoFormString(string _itemStr)
    {
        if (string.IsNullOrEmpty(_itemStr)) return null;

        // Example: "2_15:3:10" splits into ["2_15","3","10"], giving type 2, subtype 15,
        // specialType 3 and count 10; "2_15:10" gives specialType 0 and count 10; "2_15" gives
        // count 1.
        var _itemVoStringValue = _itemStr.Split(':');

        var _itemIdentityStr = _itemVoStringValue[0].Split('_');

        try
        {
            int _specialType = 0;

            if (_itemVoStringValue.Length == 3)
            {
                // A non-numeric middle part leaves specialType at 0, because TryParse sets its out
                // value to 0 on failure.
                int.TryParse(_itemVoStringValue[1], out _specialType);
            }

            int _count = 1;

            if (_itemVoStringValue.Length > 1)
            {
                // The last part is always the count; a non-numeric count becomes 0, not 1.
                int.TryParse(_itemVoStringValue.Last(), out _count);
            }

            // A missing subtype, as in "5:2", or non-numeric ids throw here and are turned into a
            // FormatException below.
            BaseItemVO _baseItem = new BaseItemVO()
            {
                type = int.Parse(_itemIdentityStr[0]),
                subtype = int.Parse(_itemIdentityStr[1]),
                specialType = _specialType,
                count = _count
            };

            return _baseItem;
        }
        catch
        {
            throw new FormatException("Item String Format Error , this Format must be {Type}_{Subtpye}_{SpecialType}:{Count},but current is " + _itemStr);
        }
    }

    /// <summary>
    /// 把 String类型 转换为 BaseItemVo数组, 分隔符号是 ‘,’
    /// </summary>
    /// <param name="_str"></param>
    /// <param name="_needMerge"></param>
    /// <returns></returns>
    public static BaseItemVO[] ConvertToBaseItemVoArray(string _str, bool _needMerge = false)
    {
        // Empty segments such as those in "a,,b" become null entries; only merging removes them.
        if (string.IsNullOrEmpty(_str)) return null;

        var _strs = _str.Split(',');

        BaseItemVO[] _baseItemVos = GetBaseItemVos(_strs);

        if (_needMerge)
        {
            _baseItemVos = MergetBaseItemArray(_baseItemVos);
        }

        return _baseItemVos;
    }

    /// <summary>
    /// 合并获取BaseItemVO 数组， 
    /// *** 合并规则， 两个ItemVo 必须相同相同的type , subType;
    /// *** 合并详情， 相同类型的ItemVo 数量需要合并；
    /// </summary>
    /// <param name="_originArray"></param>
    /// <returns></returns>
    public static BaseItemVO[] MergetBaseItemArray(BaseItemVO[] _originArray)
    {
        if (_originArray == null) return null;

        // Null entries are dropped before keys are built.
        var _tmpItems = Array.FindAll(_originArray, delegate (BaseItemVO _tmp) { return _tmp != null; });

        Func<int, int, int> _createItemKeyFunc = delegate (int _type, int _id)
        {
            // Packs type above bit 28 and subtype below; for example, type 2 and subtype 15 give
            // 536870912 + 15 = 536870927. Keys stay distinct for subtypes from 0 to 2^28−1.
            return (_type << 28) + _id;
        };

        var _items = new System.Collections.Generic.Dictionary<int, BaseItemVO>();

        foreach (var _tmpItem in _tmpItems)
        {
            // The key ignores specialType, so entries that differ only in specialType are merged
            // into one.
            var _key = _createItemKeyFunc(_tmpItem.type, _tmpItem.subtype);

            if (_items.ContainsKey(_key))
            {
                _items[_key].count += _tmpItem.count;
            }
            else
            {
                // The first item seen for a key is stored through Copy(), and later matches add
                // their counts onto that stored entry.
                _items.Add(_key, _tmpItem.Copy());
            }
        }

        return _items.Values.ToArray();
    }
    #endregion


}
