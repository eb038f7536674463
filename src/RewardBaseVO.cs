/*
 * Turns reward and item type/subtype pairs into display data: an icon path, a localized name and a
 * description. ResourcePathConfig holds the id ranges and a fixed table of player-value entries,
 * and ItemPathConfig picks one naming scheme per type. RewardBaseVO, OTAItemTypeData and
 * OTAItemData each call ItemPathConfig from fixData, filling their own fields by reference. The
 * RewardBaseVO helpers then test type/subtype against the GDS_TYPE and PLAYER_SUBTYPE codes to
 * classify a reward or read its amount.
 */
using System;
using UnityEngine;

public class ResourcePathConfig
{
    /// <summary>
    /// Ids at or above ITEM_ID_MIN_OTA_TEX count as OTA items. The equipment range 18001–20000 is
    /// inclusive and lies inside that range.
    /// </summary>
    public const int ITEM_ID_MIN_OTA_TEX = 10000;
    public const int ITEM_ID_MIN_EQUIPMENT = 18001;
    public const int ITEM_ID_MAX_EQUIPMENT = 20000;

    /// <summary>
    /// Pairs a localization key with a sprite name.
    /// </summary>
    public class VItemConfig
    {
        public string name;
        public string iconNameInSprite;
        public VItemConfig(String name, string iconName)
        {
            this.name = name;
            this.iconNameInSprite = iconName;
        }
    }

    /// <summary>
    /// Filled once by the static constructor and only read afterwards.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, VItemConfig> VItemsConfig;
   

    /// <summary>
    /// Sets 11 fixed keys. Their name keys follow the "vitem.name_{type}.sub_{id}" pattern with
    /// type 3. Keys 7, 8 and 9 share one sprite.
    /// </summary>
    static ResourcePathConfig()
    {
        
        if (VItemsConfig == null)
        {
            VItemsConfig = new System.Collections.Generic.Dictionary<int, VItemConfig>();
        }
        VItemsConfig[1] = new VItemConfig("vitem.name_3.sub_1", "chrome_ap_icon");
        VItemsConfig[2] = new VItemConfig("vitem.name_3.sub_2", "chrome_bp_icon");
        VItemsConfig[3] = new VItemConfig("vitem.name_3.sub_3", "common_icon_exp");
        VItemsConfig[5] = new VItemConfig("vitem.name_3.sub_5", "common_icon_fp");
        VItemsConfig[6] = new VItemConfig("vitem.name_3.sub_6", "common_icon_greengems");
        VItemsConfig[10] = new VItemConfig("vitem.name_3.sub_10", "common_icon_worldgems");
        VItemsConfig[4] = new VItemConfig("vitem.name_3.sub_4", "common_icon_gold_b");
        VItemsConfig[9] = new VItemConfig("vitem.name_3.sub_9", "common_sprite_level_up");
        VItemsConfig[7] = new VItemConfig("vitem.name_3.sub_7", "common_sprite_level_up");
        VItemsConfig[8] = new VItemConfig("vitem.name_3.sub_8", "common_sprite_level_up");
        VItemsConfig[21] = new VItemConfig("vitem.name_3.sub_21", "castle_pvp_point");
    }


    /// <summary>
    /// Returns null for any key not set above, for example 11.
    /// </summary>
    public static VItemConfig GetVItemConfig(int vId)
    {
        if (VItemsConfig.ContainsKey(vId))
            return VItemsConfig[vId];
        return null;
    }
  

    /// <summary>
    /// Has no upper bound, so equipment ids such as 18500 are OTA items too.
    /// </summary>
    public static bool IsOTAItem(int Id)
    {
        return Id >= ResourcePathConfig.ITEM_ID_MIN_OTA_TEX ;
    }

    /// <summary>
    /// Both conditions must hold: (IT_ITEM, 18500) is true, while (IT_ITEM, 20001) or any other
    /// type with 18500 is false.
    /// </summary>
    public static bool IsEquipment(int type, int Id)
    {
        return type == (int)ItemType.IT_ITEM && Id >= ResourcePathConfig.ITEM_ID_MIN_EQUIPMENT && Id <= ResourcePathConfig.ITEM_ID_MAX_EQUIPMENT;
    }

    /// <summary>
    /// Looks up ItemProxy through the facade, so that proxy must be registered before this runs.
    /// OTA ids give "item_"+id, or the bare imageName when the item has one. Other ids give
    /// "Item/"+id or "Item/"+imageName; for example, id 42 with no record yields "Item/42".
    /// </summary>
    public static string GetItemIcon(int id)
    {
        string iconName = null;
        if (IsOTAItem(id))
        {
            iconName = "item_" + id;

            ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            ItemVO itemVO = itemProxy.FindItem(id);
            if (itemVO != null)
            {
                if (!string.IsNullOrEmpty(itemVO.imageName))
                {
                    iconName = itemVO.imageName;
                }
            }
        }
        else
        {
            iconName = "Item/" + id;
            ItemProxy itemProxy = ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy;
            ItemVO itemVO = itemProxy.FindItem(id);
            if (itemVO != null)
            {
                if (!string.IsNullOrEmpty(itemVO.imageName))
                {
                    iconName = "Item/" + itemVO.imageName;
                }
            }
        }
        
        return iconName;
    }

    /// <summary>
    /// Each branch overwrites only some of the ref fields and leaves the rest unchanged. IT_FELLOW
    /// sets only the icon, for example "Cards/126_126/7" for id 7.
    /// </summary>
    public static void ItemPathConfig(int type, int id, ref string name, ref string desc, ref string fix_icon)
    {
        switch(type)
        {
            case (int)ItemType.IT_FELLOW:
                {
                    fix_icon = "Cards/126_126/" + id; 
                }
                break;
            case (int)ItemType.IT_ITEM:
                {
                    fix_icon = ResourcePathConfig.GetItemIcon(id);
                    name = DataStr.getString("item.name." + id);
                    desc = DataStr.getString("item.desc." + id);

                    // A description starting with "@_" is treated as absent and replaced by the
                    // name.
                    const string Unknown = "@_";
                    if (desc.StartsWith(Unknown))
                        desc = name;
                }
                break;
            case (int)ItemType.IT_PROPERTY:
                {
                    fix_icon = ResourcePathConfig.GetItemIcon(id);
                    name = DataStr.getString("item.name." + id);
                    desc = DataStr.getString("item.desc." + id);

                    const string Unknown = "@_";
                    if (desc.StartsWith(Unknown))
                        desc = name;
                }
                break;
            default:
                {
                    // OTA ids get only the icon "vitem_{type}_{id}". Other ids also get text keys,
                    // so type 3 with id 4 yields the icon "VItem/3/4" and the name key
                    // "vitem.name_3.sub_4".
                    if (ResourcePathConfig.IsOTAItem(id))
                    {
                        fix_icon = "vitem_" + type + "_" + id;
                    }
                    else
                    {
                        fix_icon = "VItem/" + type + "/" + id;
                        name = DataStr.getString("vitem.name_" + type + ".sub_" + id);
                        desc = DataStr.getString("vitem.desc_" + type + ".sub_" + id);
                    }
                }
                break;
        }
        
    }
}

/// <summary>
/// A type/subtype pair whose fixData fills name, desc and fix_icon through ItemPathConfig.
/// </summary>
public class OTAItemTypeData
{
    public int type;
    public int subtype;

    public String name;
    public String desc;
    public String fix_icon;

    public virtual void fixData()
    {
        ResourcePathConfig.ItemPathConfig(this.type, this.subtype, ref this.name, ref this.desc, ref this.fix_icon);
    }
}

/// <summary>
/// fixData passes through to typeData, which must be non-null.
/// </summary>
public class OTAItemData
{
    public OTAItemTypeData typeData;
    public int count;
    public virtual void fixData()
    {
        this.typeData.fixData();
    }
}

public class RewardBaseVO : StorageItemVO
{
    /// <summary>
    /// Aliases for ItemType values, except FRAGMENT, which is the literal 5.
    /// </summary>
    public static class TYPE
    {
        public const int ITEM = ItemType.IT_ITEM;
        public const int CARD = ItemType.IT_FELLOW;
        public const int VITEM = ItemType.IT_PLAYER;
        public const int FRAGMENT = 5;
    }

    public int type;
    public int subtype;
    public int count;
    public SpecialItemType specialType;
    public int gId;
    public int param1;
    
    public string fix_icon;
    public string fix_name;
    public string fix_desc;

    public RewardBaseVO()
    { }

    public RewardBaseVO(int type, int subtype,int count)
    {
        this.type = type;
        this.subtype = subtype;
        this.count = count;
    }

    /// <summary>
    /// Compares type, subtype and count only, so the same item in a different amount is not equal.
    /// A null argument throws.
    /// </summary>
    public bool isEqual(RewardBaseVO vo)
    {
        return this.type == vo.type && this.subtype == vo.subtype && this.count == vo.count;
    }

    public void setValue(int nType,int nSubtype,int nCount)
    {
        this.type = nType;
        this.subtype = nSubtype;
        this.count = nCount;
    }

    public override void fixData()
    {
        ResourcePathConfig.ItemPathConfig(this.type, this.subtype, ref this.fix_name, ref this.fix_desc, ref this.fix_icon);

        // Copies gId into the inherited gid only when gId is positive and gid is not yet set, so
        // an existing gid is kept.
        if (this.gId > 0 && gid <= 0)
            gid = gId;
    }
    
    #region param
    public bool IsVAp()
    {
        return type == (int)ItemType.IT_PLAYER && subtype == (int)PLAYER_SUBTYPE.ST_CUR_AP;
    }
    public bool IsVBp()
    {
        return type == (int)ItemType.IT_PLAYER && subtype == (int)PLAYER_SUBTYPE.ST_CUR_BP;
    }
    public bool IsFrindPoint()
    {
        return type == (int)ItemType.IT_PLAYER && subtype == (int)PLAYER_SUBTYPE.ST_FRIEND_POINT;
    }
    /// <summary>
    /// Returns null for non-card rewards. For cards, subtype is used as the card id in the GDS
    /// lookup.
    /// </summary>
    public GDS_CardVO GetCard()
    {
        if (type != (int)ItemType.IT_FELLOW)
            return null;
        return GDSProxy.Instance.gds_GetCard(subtype);
    }
    public DeckItemVO GetCardDeckItemVO()
    {
        GDS_CardVO gds = GetCard();
        return gds != null ? gds.ToDeckItemVO() : null; 
    }

    /// <summary>
    /// Each Get…Count returns the amount only for its own player subtype and returns -1 for any
    /// other reward.
    /// </summary>
    public int GetVApCount()
    {
        if (type == (int)ItemType.IT_PLAYER && subtype == (int)PLAYER_SUBTYPE.ST_CUR_AP)
            return count;
        return -1;
    }
    public int GetVBpCount()
    {
        if (type == (int)ItemType.IT_PLAYER && subtype == (int)PLAYER_SUBTYPE.ST_CUR_BP)
            return count;
        return -1;
    }
    public int GetFriendPointCount()
    {
        if (type == (int)ItemType.IT_PLAYER && subtype == (int)PLAYER_SUBTYPE.ST_FRIEND_POINT)
            return count;
        return -1;
    }

    public bool IsCard
    {
        get { return type == (int)ItemType.IT_FELLOW; } 
    }

    public bool IsItem
    {
        get { return type == (int)ItemType.IT_ITEM; }
    }

    /// <summary>
    /// Tests for IT_PROPERTY, unlike ResourcePathConfig.IsEquipment, which tests for IT_ITEM plus
    /// the id range.
    /// </summary>
    public bool IsEquipment
    {
        get {return type == (int)ItemType.IT_PROPERTY;}
    }

    #endregion
}

public class LoginRewardVO : RewardBaseVO
{
    public int times;
    /// <summary>
    /// Set by LoginStatusVO.mergeSelfData on group rewards that equal a received reward.
    /// </summary>
    public bool getted;
    
    public LoginRewardVO() : base() { }

    /// <summary>
    /// True for the player-info type with the ST_GOLD subtype (4).
    /// </summary>
    public bool isGold
    {
        get
        {
            return type == GDS_TYPE.T_PLAYERINFO && subtype == PLAYER_SUBTYPE.ST_GOLD;
        }
    }
}
