/*
 * Holds the loaded game data set (a GDSVO) behind a lazily created singleton that registers itself
 * with the PureMVC facade when constructed, and answers lookups and derived calculations from that
 * data. Setting gdsVO rebuilds the OTA lookup keyed by the (id, type) pair, so the data must be
 * assigned before any OTA query returns real entries. The card calculations chain together: the
 * enhancement preview adds experience per feeder, rolls that experience into levels through the
 * per-star grow table, and then recomputes HP and ATK by compounding per-level multipliers. VIP
 * helpers read per-level arrays indexed by VIP level minus one. Tower, guild-war, tournament and
 * class lookups use string keys built from integer ids.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;

using JsonFx.Json;

public class GDSProxy : Proxy
{
    /// <summary>
    /// Declared with new to hide the base constant; this is the key the instance registers under,
    /// and the key CalcEnhancedPreview and GetVipEnhanceBounses pass to RetrieveProxy.
    /// </summary>
    public new const string NAME = "gds_proxy";
    
    public static string lastGdsString   = null;
    
    /// <summary>
    /// Backing field for Instance; onDestroy sets it back to null, so the next Instance access
    /// constructs a fresh proxy, which registers itself with the facade again.
    /// </summary>
    private static GDSProxy _instance    = null;
    private GDSVO _gdsVO                 = null;
    /// <summary>
    /// OTA entries keyed by the (id, type) pair, rebuilt by ConstructOTADict each time gdsVO is
    /// assigned; KeyValuePair compares both strings by value, so two entries with the same id and
    /// type share one key.
    /// </summary>
    Dictionary<KeyValuePair<string, string>, OTAVersionVO> otaVersion = new Dictionary<KeyValuePair<string, string>, OTAVersionVO>();

    /// <summary>
    /// Produced by GetVipState from remaining VIP time and VIP experience; Error marks bad input or
    /// a combination no branch matches, and StateCount equals the number of non-error states.
    /// </summary>
    public enum VIPState
    {
        Error = -1,
        Active = 0,
        Expired = 1,
        Disabled = 2,
        StateCount = 3,
    }

    /// <summary>
    /// Registration happens inside the constructor, so each construction registers with the facade;
    /// Instance constructs only while _instance is null.
    /// </summary>
    public GDSProxy() : base(NAME)
    {
        ApplicationFacade.Instance.RegisterProxy(this);
    }

    public static GDSProxy Instance
    {
        get
        {
            // Created on first access; later calls return the same object until onDestroy clears
            // the field.
            if(_instance == null)
            {
                _instance = new GDSProxy();
            }
            return _instance;
        }
    }
    
    public static void onDestroy()
    {
        _instance = null;
    }
    
    public static bool IsInited()
    {
        // Checks _instance first, so asking whether data is loaded never creates and registers a
        // proxy as a side effect; the Instance access only runs once the field is set.
        return _instance != null && GDSProxy.Instance.gdsVO != null;
    }
    
    public GDSVO gdsVO
    {
        get 
        {
            return _gdsVO;
        }
        set
        {
            // The assigned value must carry a non-null ota collection, because ConstructOTADict
            // enumerates it immediately to rebuild the OTA lookup.
            _gdsVO = value;
            ConstructOTADict (); 
        }
    }

    /// <summary>
    /// Sums the rare-table evolve base for vo1's star, the grow-table father price at vo1's level
    /// and the mother price at vo2's level, then truncates; for example 100 + 20.5 + 5 gives 125.
    /// Returns 0 when either card is null.
    /// </summary>
    public int calcEvolveCost(DeckItemVO vo1, DeckItemVO vo2)
    {
        float price = 0;
        
        if(vo1 == null || vo2 == null)
            return 0;
        
        // Keys are the decimal strings of star and level, matching how the rare and grow tables
        // are keyed elsewhere in this class.
        price = gdsVO.rare["" + vo1.star].BaseEvolveCost + gdsVO.grow["" + vo1.level].fatherprice + gdsVO.grow["" + vo2.level].motherprice;
        
        return (int)price;        
    }
    
    /// <summary>
    /// Enhancement cost is the leader's merge base (rare BaseMergeCost plus grow targetprice) plus
    /// the sum of feeder prices; with a base of 300 and feeders priced 50 and 70 the result is 420.
    /// A missing rare or grow row for the leader throws instead of returning a cost.
    /// </summary>
    public int CalcEnhanceCost(DeckItemVO leader, List<DeckItemVO> trashList)
    {
        GDS_RareVO        rareVO       = gds_getRareVO(leader.star);
        GDS_GrowVO           growVO       = gds_getGrowVO(leader.level);
        if (rareVO == null)
        {
            throw new Exception("gds error when calling CalcEnhanceCost(), null == rareVO");
        }
        if (growVO == null)
        {
            throw new Exception("gds error when calling CalcEnhanceCost(), null == cfg_leader");
        }
        float                baseCost         = rareVO.BaseMergeCost + growVO.targetprice;
        float                feedersCost      = 0;
        foreach(DeckItemVO feeder in trashList)
        {
            if(feeder == null)
            {
                continue;
            }
            feedersCost += getFeederPrice(feeder);
        }
        // When the feeders add nothing (an empty list, only null entries, or all prices zero) the
        // whole cost is 0 rather than the base alone.
        return feedersCost == 0 ? 0 : (int)(baseCost + feedersCost);
    }

    public void GetFoilCost(int star, int tier, bool isRecast, ref int common, ref int rare)
    {
        // Fills both currencies by running the single-currency overload twice, once for each
        // rarity flag.
        common = GetFoilCost(false, star, tier, isRecast);
        rare = GetFoilCost(true, star, tier, isRecast);
    }

    public int GetFoilCost(bool isRare, int star, int tier, bool isRecast)
    {
        // Selects the column by star, 1 through 9, and by the rarity flag; any other star, or a
        // tier with no foil config, leaves the cost at 0.
        GDS_FoilVO config = gds_getFoilVO(tier, isRecast);
        int cost = 0;
        if (config != null)
        {
            switch(star)
            {
            case 1: cost = isRare ? config.RareStar1 : config.CommonStar1; break;
            case 2: cost = isRare ? config.RareStar2 : config.CommonStar2; break;
            case 3: cost = isRare ? config.RareStar3 : config.CommonStar3; break;
            case 4: cost = isRare ? config.RareStar4 : config.CommonStar4; break;
            case 5: cost = isRare ? config.RareStar5 : config.CommonStar5; break;
            case 6: cost = isRare ? config.RareStar6 : config.CommonStar6; break;
            case 7: cost = isRare ? config.RareStar7 : config.CommonStar7; break;
            case 8: cost = isRare ? config.RareStar8 : config.CommonStar8; break;
            case 9: cost = isRare ? config.RareStar9 : config.CommonStar9; break;
            }
        }
        return cost;
    }
    
    float getFeederPrice(DeckItemVO feeder)
    {
        // Feeder price comes from the grow row at the feeder's level, in the column for its star.
        GDS_GrowVO         cfg_feeder          = gds_getGrowVO(feeder.level);
        float              price                = 0;
        switch(feeder.star)
        {
            case 1:
            {
                price = cfg_feeder.feederprice1;
                break;
            }
            case 2:
            {
                price = cfg_feeder.feederprice2;
                break;
            }            
            case 3:
            {
                price = cfg_feeder.feederprice3;
                break;
            }            
            case 4:
            {
                price = cfg_feeder.feederprice4;
                break;
            }            
            case 5:
            {
                price = cfg_feeder.feederprice5;
                break;
            }            
            case 6:
            {
                price = cfg_feeder.feederprice6;
                break;
            }            
            case 7:
            {
                price = cfg_feeder.feederprice7;
                break;
            }                            
            case 8:
            {
                price = cfg_feeder.feederprice8;
                break;
            }                        
            case 9:
            {
                price = cfg_feeder.feederprice9;
                break;
            }                        
            default:
            {
                break;
            }
        }
        // A non-positive star column, or a star outside 1 to 9, falls back to the generic
        // feederprice; for example star 3 with feederprice3 = 0 and feederprice = 40 gives 40.
        return (price > 0 ? price : cfg_feeder.feederprice);
    }
    
    public List<int> GetSpeedUpItemsId()
    {
        // Collects distinct stone ids in dictionary enumeration order, skipping null entries; with
        // no data or no speed-up table the list is empty.
        List<int> items = new List<int>();
        if(gdsVO == null || gdsVO.cardSpeedUp == null)
            return items;
        foreach(var iter in gdsVO.cardSpeedUp)
        {
            if(iter.Value == null)
                continue;
            if(items.Contains(iter.Value.stone_id) == false)
                items.Add(iter.Value.stone_id);    
        }
        return items;
    }

    public GDS_SpeedUp GetSpeedUpConfig(DeckItemVO deck)
    {
        GDS_SpeedUp res = null;
        if(gdsVO == null || gdsVO.cardSpeedUp == null)
            return null;
        
        // Looks up the config for the card's next speed level: a card at speedlv 2 reads key "3".
        // res stays null when the key is absent.
        gdsVO.cardSpeedUp.TryGetValue( (deck.speedlv+1).ToString(), out res);
        return res;
    }

    public GDS_EquipmentLevelInfo GetEquipmentLevelInfo(int id, int level)
    {
        // The level argument is 1-based and is turned into an array index here, so level 1 reads
        // levelInfo[0]; level 0 or a level beyond the array returns null.
        --level;
        if (gdsVO == null)
        {
            return null;
        }
        GDS_EquipmentLevelsInfo levels = gdsVO.GetEquipmentLevelsInfo(id);
        if (levels == null)
        {
            return null;
        }
        if (0 <= level && level < levels.levelInfo.Length)
        {
            return levels.levelInfo[level];
        }
        else
        {
            return null;
        }
    }

    public int GetEquipmentSetId(int id)
    {
        // Returns -1 both when no data is loaded and when the id has no general-info entry.
        if (gdsVO == null)
        {
            return -1;
        }
        GDS_EquipmentGeneralInfo info = null;
        if (!gdsVO.EquipmentGeneralInfo.TryGetValue(id.ToString(), out info))
        {
            return -1;
        }
        return info.set;
    }

    public DeckItemVO CalcEnhancedPreview(DeckItemVO leaderCard, List<DeckItemVO> trashList, int VIPLV = 0)
    {
        // All changes are applied to the object returned by CopyFrom on a new MirrorDeckItemVO,
        // not to leaderCard directly, and that object is what gets returned.
        DeckItemVO leader = new MirrorDeckItemVO().CopyFrom(leaderCard);
        int maxLevel = gds_GetCard(leader.id.ToString()).MaxLevel;

        float vipBonuses = 0;
        // VIPLV is 1-based here; the bonus array is 0-based, so level 1 reads entry 0. The bonus
        // is computed once and added for each feeder below.
        if (VIPLV > 0 && ApplicationVO.IsFeatureOn(Constant.featureName.VipEnhance))
        {
            GDSProxy gdsProxy = ApplicationFacade.Instance.RetrieveProxy(GDSProxy.NAME) as GDSProxy;
            vipBonuses = gdsProxy.GetAdditionalEnhanceEXPByVIP(VIPLV - 1);
        }

        foreach (DeckItemVO deck in trashList)
        {
            if(deck == null)
                continue;

            // Once the leader reaches the card's MaxLevel, the remaining feeders are ignored.
            if (leader.level >= maxLevel)
                break;

            // A special-enhance entry keyed by the feeder's id replaces the normal experience
            // formula; addLvl takes precedence over addExp, and an entry with both at 0 adds
            // nothing except the VIP bonus.
            GDS_SpecialEnhanceVO sev = gds_getSpecialEnhanceVO(deck.id);
            if (null == sev)
            {
                GDS_RareVO          rareVO              = gds_getRareVO(deck.star);
                GDS_CardEvloveLevelVO cfg_evolveLevel     = gds_getEvolveVO(deck.evolveLevel);
                // Normal feeder value: rare BaseExp times the evolve-level BaseExp, plus 70% of
                // the feeder's accumulated experience; with 100, 1.5 and 1000 total experience
                // this gives 150 + 700 = 850.
                float               exp                 = (float)(rareVO.BaseExp * cfg_evolveLevel.BaseExp + _Get_Card_Total_Exp(deck) * 0.7);
                leader.exp  += (int)exp;
            }
            else if (sev.addLvl != 0)
            {
                int expLv = leader.level + sev.addLvl;
                // Direct level gains are capped at maxLevel, and experience restarts at 0 at the
                // new level.
                leader.level = Mathf.Min(maxLevel, expLv);
                leader.exp = 0;
            }
            else if (sev.addExp != 0)
            {
                leader.exp += sev.addExp;
            }
            // The VIP bonus is added for every non-null feeder processed, including those handled
            // by a special-enhance entry.
            leader.exp += (int)vipBonuses;

            // Experience is folded into levels after each feeder, so the max-level check at the
            // top of the loop sees the updated level.
            _UpdateLevel_With_Exp(leader);
        }

        
        // HP and ATK are recomputed once, from the final level, after all feeders have been
        // applied.
        _Update_HP_ATK(leader);
        return leader;
    }

    public float CalculateCardExp(DeckItemVO trash)
    {
        GDS_RareVO rareVO = gds_getRareVO(trash.star);
        GDS_CardEvloveLevelVO cfg_evolveLevel = gds_getEvolveVO(trash.evolveLevel);
        // Same formula as the normal branch of CalcEnhancedPreview, but special-enhance entries
        // are not considered here.
        float exp = (float)(rareVO.BaseExp * cfg_evolveLevel.BaseExp + _Get_Card_Total_Exp(trash) * 0.7);

        // The VIP bonus is taken from the current player's VIP level, not from a parameter.
        exp += GetVipEnhanceBounses();
        return exp;
    }

    public int GetVipEnhanceBounses()
    {
        // The player's VIP level is 1-based, and 0 means no VIP; the bonus stays 0 unless the
        // level is positive and the VipEnhance feature is on.
        int VIPLV = PlayerInfoProxy.Instance().GetVipLevel();

        int vipBonuses = 0;
        if (VIPLV > 0 && ApplicationVO.IsFeatureOn(Constant.featureName.VipEnhance))
        {
            GDSProxy gdsProxy = ApplicationFacade.Instance.RetrieveProxy(GDSProxy.NAME) as GDSProxy;
            vipBonuses = gdsProxy.GetAdditionalEnhanceEXPByVIP(VIPLV - 1);
        }
        return vipBonuses;
    }

    // calculate the level up, when totalExp will resule in a new level.
    private DeckItemVO _UpdateLevel_With_Exp(DeckItemVO leader)
    {
        // Consumes experience level by level: at each level below max, if exp covers that level's
        // requirement, the level increases and the requirement is subtracted. For example level 5
        // with exp 250, needing 100 at level 5 and 200 at level 6, ends at level 6 with exp 150.
        int maxLevel = gds_GetCard(leader.id).MaxLevel;
        for (int levelUpIndex = leader.level; levelUpIndex < maxLevel; ++levelUpIndex)
        {
            float expNeedForNextLevel = getGrowExp(levelUpIndex, leader.star);
            if (leader.exp < expNeedForNextLevel)
                break;

            leader.level++;
            leader.exp -= (int)expNeedForNextLevel;
        }
        
        if (leader.level < maxLevel)
        {
            // EXP is set to the requirement for leaving the new level, so exp against EXP gives
            // progress within that level.
            leader.EXP = (int)getGrowExp(leader.level, leader.star);
        }
        else
        {
            leader.level = maxLevel;
            // At the cap, both values are forced to 1, so exp equals EXP and no leftover
            // experience remains.
            leader.EXP = leader.exp = 1;
        }
        return leader;
    }

    /// <summary>
    /// Sums requirements for each level from curLevel up to targetLevel minus one; when targetLevel
    /// is not above curLevel the result is 0.
    /// </summary>
    public int CalculateExpToLevel(int curLevel, int targetLevel, int star)
    {
        int exp = 0;
        for(int i = curLevel; i < targetLevel; i++)
        {
            exp += (int)getGrowExp(i, star);
        }
        return exp;
    }
    
    float getGrowExp(int lv, int star)
    {
        // A missing grow row throws, so every level that the level-up and total-experience loops
        // touch must exist in the grow table.
        GDS_GrowVO       cfg_grow       = gds_getGrowVO(lv);
        if (cfg_grow == null)
        {
            throw new Exception(string.Format("gds error when calling getGrowExp(),ths lv is : {0}, star is : {1}, return null ", lv, star));
        }
        float            exp            = 0;
        switch(star)
        {
            case 1:
            {
                exp = cfg_grow.exp1;
                break;
            }
            case 2:
            {
                exp = cfg_grow.exp2;
                break;
            }            
            case 3:
            {
                exp = cfg_grow.exp3;
                break;
            }            
            case 4:
            {
                exp = cfg_grow.exp4;
                break;
            }            
            case 5:
            {
                exp = cfg_grow.exp5;
                break;
            }            
            case 6:
            {
                exp = cfg_grow.exp6;
                break;
            }            
            case 7:
            {
                exp = cfg_grow.exp7;
                break;
            }            
            case 8:
            {
                exp = cfg_grow.exp8;
                break;
            }            
            case 9:
            {
                exp = cfg_grow.exp9;
                break;
            }                      
            default:
            {
                break;
            }
        }
        // The star column holds the requirement for leaving level lv; a non-positive value, or a
        // star outside 1 to 9, falls back to the generic exp column.
        return (exp > 0 ? exp : cfg_grow.exp);
    }
    
    public DeckItemVO _Update_HP_ATK(DeckItemVO card)
    {
        // GrowType is either a single multiplier name, used for both stats, or "hpName,atkName";
        // an empty second part would simply not match the first two names.
        string growType = gds_GetCard(card.id).GrowType;
        var temps = growType.Split(',');
        string growTypeHp = temps[0];
        string growTypeAtk = temps.Length > 1 ? temps[1] : temps[0];

        float hp = card.baseHP;
        float atk = card.baseATK;
        // Compounds from the base stats at every level from 1 up to the card's level; with baseHP
        // 1000, level 3 and a multiplier of 1.1 at each level, HP becomes 1331. Because the loop
        // starts from baseHP, the result does not depend on the current HP.
        for (int i = 1; i <= card.level; ++i)
        {   
            GDS_GrowVO vo = gds_getGrowVO(i);
            // Any name other than "multiple1" or "multiple2" selects multiple3.
            float growTypeMultiHp = (growTypeHp == "multiple1" ? vo.multiple1 : (growTypeHp == "multiple2" ? vo.multiple2 : vo.multiple3));
            float growTypeMultiAtk = (growTypeAtk == "multiple1" ? vo.multiple1 : (growTypeAtk == "multiple2" ? vo.multiple2 : vo.multiple3));

            hp *= growTypeMultiHp;
            atk *= growTypeMultiAtk;
        }
        card.HP = (int)hp;
        card.ATK = (int)atk;
        return card;
    }
    
    /// <summary>
    /// Total experience is the current in-level exp plus the requirements of all completed levels;
    /// at level 3 that is exp + need(1) + need(2).
    /// </summary>
    public int _Get_Card_Total_Exp(DeckItemVO card)
    {
        float exp = card.exp;
        for(int i = 1; i < card.level; ++i)
        {
            exp += getGrowExp(i, card.star);
        }
        return (int)exp;
    }
        
    public GDS_CardVO gds_GetNextEvolveCard(object key)
    {
        string              keyStr      = key.ToString();
        GDS_CardVO          card        = this.gds_GetCard(keyStr);
        if (card != null)
        {
            // nextEvolve is turned into a string key; the result is null if either the starting
            // card or its next-evolve card is missing.
            card = this.gds_GetCard(card.nextEvolve + string.Empty);  
        }
        return              card;
    }
    
    /// <summary>
    /// Any key is converted with ToString, so an int id and its decimal string find the same entry;
    /// the result is null on a null key, when no data is loaded, or when the key is absent.
    /// </summary>
    public GDS_CardVO gds_GetCard(object key)
    {
        if (key == null ||
            gdsVO == null ||
            gdsVO.card == null)
        {
            return null;
        }
        
        string              keyStr      = key.ToString();
        if(gdsVO.card.ContainsKey(keyStr))
        {
            return gdsVO.card[keyStr];
        }
        return null;
    }
    
    public GDS_CardVO gds_GetCard(int _id, int _evolveLevel)
    {
        var key = GetCardFullId(_id, _evolveLevel);

        return gds_GetCard(key);
    }

    public string GetCardFullId(int _id, int _evolveLevel)
    {
        // Appends the evolve-level suffix to the id; for example id 123 at evolve level 2 becomes
        // "1230000", while level 1 or any level outside 2 to 4 leaves the id unchanged.
        return _id + EvolveLevelSuffix(_evolveLevel);
    }

    public string EvolveLevelSuffix(int _evolveLevel)
    {
        if (1 == _evolveLevel)
            return string.Empty;
        else if (2 == _evolveLevel)
            return "0000";
        else if (3 == _evolveLevel)
            return "0001";
        else if (4 == _evolveLevel)
            return "0002";
        else
            return string.Empty;
    }
    
    public DeckItemVO GetCardDeckItemVO(object key)
    {
        var cardIndex = gds_GetCard(key);
        return cardIndex == null ? null : cardIndex.ToDeckItemVO();
    }

    public DeckItemVO GetMaxLevelCard(object _key)
    {
        DeckItemVO card = GetCardDeckItemVO(_key);
        if (card != null)
        {
            // Stats are recomputed after the level is raised, so HP and ATK match the max level.
            card.level = card.maxLevel;
            card        = _Update_HP_ATK(card);
        }
        return card;
    }
    
    public int gds_GetCardOriginalStar(int cardId)
    {
        // -1 marks an unknown card id.
        int star = -1;
        var cardIndex = gds_GetCard(cardId);
        if(cardIndex != null)
        {
            star                  = cardIndex.Star;
        }
        return star;
    }
    
    public DeckItemVO gds_GetDeckItemVO(int cardId)
    {
        GDS_CardVO             cardIndex         = gds_GetCard(cardId.ToString());
        return (cardIndex != null ? cardIndex.ToDeckItemVO() : null);
    }
    
    public DeckItemVO gds_GetRandomItemVO()
    {
        // Picks uniformly, since Random.Range with int arguments excludes the upper bound; this
        // needs a loaded, non-empty card table.
        List<GDS_CardVO>    cardList = new List<GDS_CardVO>(gdsVO.card.Values);
        int index = UnityEngine.Random.Range(0, cardList.Count);
        return cardList[index].ToDeckItemVO();
    }
    
    public GDS_GrowVO gds_getGrowVO(object key)
    {
        // Unlike gds_GetCard, this lookup and the rare, evolve and special-enhance lookups below
        // do not check gdsVO for null; they return null only for a missing key.
        string growKey = key.ToString();
        if(gdsVO.grow.ContainsKey(growKey))
        {
            return gdsVO.grow[growKey];
        }
        return null;
    }

    public GDS_FoilVO gds_getFoilVO(int tier, bool isRecast)
    {
        if (gdsVO.foil == null)
        {
            return null;
        }
        // Tier 4 with the recast flag reads the entry under key "5"; tiers 1 to 4 read their own
        // key, and any other tier gives null.
        if (tier == 4 && isRecast)
        {
            return gdsVO.foil["5"];
        }
        else if (1 <= tier && tier <= 4)
        {
            return gdsVO.foil[tier.ToString()];
        }
        else
        {
            return null;
        }
    }
    
    public GDS_RareVO gds_getRareVO(object key)
    {
        string rareKey = key.ToString();
        if(gdsVO.rare.ContainsKey(rareKey))
        {
            return gdsVO.rare[rareKey];
        }
        return null;
    }
    
    public GDS_CardEvloveLevelVO gds_getEvolveVO(object key)
    {
        string evloveKey = key.ToString();
        if(gdsVO.evolveLevel.ContainsKey(evloveKey))
        {
            return gdsVO.evolveLevel[evloveKey];
        }
        return null;
    }
    
    public GDS_SpecialEnhanceVO gds_getSpecialEnhanceVO(object key)
    {
        string seKey = key.ToString();
        if(gdsVO.specialEnhance.ContainsKey(seKey))
        {
            return gdsVO.specialEnhance[seKey];
        }
        return null;
    }

    void ConstructOTADict ()
	{
        // Rebuilds from scratch; when the ota data repeats an (id, type) pair, the first
        // occurrence is kept and later ones are dropped.
        otaVersion.Clear ();
        foreach(OTAVersionVO vo in _gdsVO.ota)
        {
			KeyValuePair<string, string> key = new KeyValuePair<string, string>(vo.id, vo.type);
			if(!otaVersion.ContainsKey(key))
            {
				otaVersion.Add(key, vo);
            }
        }
	}

	public int GetOTAResVersion (string id, string type = "0")
	{
		KeyValuePair<string, string> key = new KeyValuePair<string, string>(id, type);
		// Unlisted resources report the constant 5 instead of a stored version; type defaults to
		// "0" when omitted.
		if (otaVersion.ContainsKey (key))
			return otaVersion [key].version;
		return 5;
	}

    public bool IsInitialOTARes(string id, string type)
    {
        KeyValuePair<string, string> key = new KeyValuePair<string, string>(id, type);
        // An entry counts as initial when its isInitial flag is non-zero; unlisted pairs are not
        // initial.
        if (otaVersion.ContainsKey(key))
            return otaVersion[key].isInitial != 0;
        return false;
    }
	
	public List<string> GetInitialMiscOTARes ()
	{
		List<string> value = new List<string>();
		foreach(OTAVersionVO vo in otaVersion.Values)
		{
			// Only type "4" entries flagged as initial are collected, in dictionary enumeration
			// order.
			if(vo.type == "4" && vo.isInitial != 0)
				value.Add(vo.id);
		}
		return value;
	}

    public Dictionary<string, int> GetInitialAudioOTARes()
    {
        Dictionary<string, int> value = new Dictionary<string, int>();
        foreach (OTAVersionVO vo in otaVersion.Values)
        {
            // The type is fixed and otaVersion holds one entry per (id, type), so each id appears
            // at most once and Add cannot meet a duplicate.
            if (vo.type == "6" && vo.isInitial != 0)
                value.Add(vo.id, vo.version);
        }
        return value;
    }

    /// <summary>
    /// Get the lowest level of vip to enhance gain bonus. 1 based.
    /// </summary>
    /// <returns>The min ehance vip bonus level. Returns 0 if no vip has enhance gain bonus.</returns>
    public int getEnhanceVipBonusLowLevel()
    {
        return getVIPLowLevel(gdsVO.VIPCardEnhanceBonus);
    }

    public int getGuildBossDoubleExpLowLevel()
    {
        return getVIPLowLevel(gdsVO.VIPDoubleGuildBossReward);
    }

    public int getVIPGVGDonationLimitLowLevel()
    {
        return getVIPLowLevel(gdsVO.VIPGVGDonation);
    }

    public int getVIPLowLevel(int[] vipFeature)
    {
        // Returns the 1-based position of the first positive entry; {0, 0, 5} gives 3, and an
        // empty or all-non-positive array gives 0.
        for (int i = 0; i < vipFeature.Length; ++i)
        {
            if (vipFeature[i] > 0)
                return i + 1;
        }
        return 0;
    }

    public string GetVIPStatusString(VIPState state, int lowLevel, int bonusValue, int VIPLV,
        string bonusKey, string unlockKey)
    {
        // An active VIP below the feature's lowest level, and a disabled VIP, both get the unlock
        // text; an expired VIP gets the expiry text, and Error gets an empty string.
        if (state == VIPState.Active)
        {
            if (VIPLV >= lowLevel)
                return DataStr.getString(bonusKey, bonusValue);
            else
                return DataStr.getString(unlockKey, lowLevel);
        }
        else if (state == VIPState.Disabled)
            return DataStr.getString(unlockKey, lowLevel);
        else if (state == VIPState.Expired)
            return DataStr.getString("vip.chrome.expiredDuration");
        return string.Empty;
    }

    public int GetAdditionalEnhanceEXPByVIP(int VIPLV)
    {
        // Takes a 0-based index, so callers pass VIP level minus one; a negative index, a missing
        // array or an index past the end gives 0.
        if (VIPLV >= 0 && gdsVO.VIPCardEnhanceBonus != null && gdsVO.VIPCardEnhanceBonus.Length > VIPLV)
            return gdsVO.VIPCardEnhanceBonus[VIPLV];
        return 0;
    }

    public float GetIncreasementByVIPPer10000(int VIPLV, int[] vipFeature)
    {
        // Table values are stored per ten thousand, so 1500 becomes 0.15; an out-of-range index or
        // a null array gives 0.
        if (VIPLV >= 0 && vipFeature != null && vipFeature.Length > VIPLV)
            return (float)vipFeature[VIPLV] / 10000;
        return 0;
    }
    public float GetIncreasementByVIPPer10000(int VIPLV, float[] vipFeature)
    {
        if (VIPLV >= 0 && vipFeature != null && vipFeature.Length > VIPLV)
            return (float)vipFeature[VIPLV] / 10000;
        return 0;
    }
    public float GetIncreasementGVGDonationLimitByVIP(int VIPLV)
    {
        return GetIncreasementByVIPPer10000(VIPLV, gdsVO.VIPGVGDonation);
    }

    public float GetIncreasementBPByVIP(int VIPLV)
    {
        return GetIncreasementByVIPPer10000(VIPLV, gdsVO.VIPBPIncreasement);
    }

    public float GetIncreasementAPByVIP(int VIPLV)
    {
        return GetIncreasementByVIPPer10000(VIPLV, gdsVO.VIPAPIncreasement);
    }

    public float GetBPRecoverSpeedByVIP(int VIPLV)
    {
        return GetIncreasementByVIPPer10000(VIPLV, gdsVO.VIPBPImproveRecovery);
    }
    public float GetAPRecoverSpeedByVIP(int VIPLV)
    {
        return GetIncreasementByVIPPer10000(VIPLV, gdsVO.VIPImproveRecovery);
    }

    public VIPState GetVipState(PlayerInfo vo)
    {
        if (vo == null)
        {
            Debug.LogError("Null PlayerInfo as input!");
            return VIPState.Error;
        }

        // No time and no VIP experience means Disabled, and no time with some experience means
        // Expired. Remaining time with VIPEXPOfLV below 1 matches none of the branches and reaches
        // the error log.
        if (vo.VIPLeftSecs <= 0 && vo.VIPEXPOfLV <= 0)
            return VIPState.Disabled;
        else if (vo.VIPLeftSecs <= 0 && vo.VIPEXPOfLV > 0)
            return VIPState.Expired;
        else if (vo.VIPLeftSecs > 0 && vo.VIPEXPOfLV >= 1)
            return VIPState.Active;

        Debug.LogError("Error VIP state!");
        return VIPState.Error;
    }

    public int GetVIPMoreDeck(int vipLevel)
    {
        if (gdsVO == null || gdsVO.VIPMoreDeck == null)
            return (int)0;
        // vipLevel is 1-based; 0, negative values and levels past the array give no extra decks.
        if (vipLevel <= 0 || vipLevel - 1 >= gdsVO.VIPMoreDeck.Length)
            return 0;
        else
            return gdsVO.VIPMoreDeck[vipLevel - 1];
    }

    public string GetVIPMoreDeckString(int vipLevel)
    {
        int curExtra = GetVIPMoreDeck(vipLevel);
        // The next level's value decides whether a second line describing what the next VIP level
        // unlocks is appended.
        int nextExtra = GetVIPMoreDeck(vipLevel+1);
        if (curExtra > 0)
        {
            StringBuilder sb = new StringBuilder(DataStr.getString("chrome.card.desc.IsVip", "[00FF00]" + vipLevel.ToString() + "[-]", curExtra));
            if (nextExtra > 0)
            {
                sb.Append("\n");
                sb.Append(DataStr.getString("chrome.card.desc.IsVip", "[FF0000]" + (vipLevel+1).ToString()+"[-]", nextExtra));
            }

            return sb.ToString();
        }
        else
        {
            // Any level granting no extra decks, including no VIP, gets the not-VIP text.
            return DataStr.getString("chrome.card.desc.NotVip");
        }
    }

    public int GetGuildVipToggleLevel()
    {
        int result = 0;
        if (gdsVO.VIPGuildBonus != null)
        {
            for (int i = 0; i < gdsVO.VIPGuildBonus.Length; ++i)
            {
                // Unlike getVIPLowLevel, any non-zero entry counts here, including negative ones;
                // the result is 1-based, with 0 when none qualify.
                if (gdsVO.VIPGuildBonus[i] != 0)
                {
                    result = i + 1;
                    break;
                }
            }
        }
        return result;
    }
    
    public float GetGuildVipExtraRatio()
    {
        float result = 0f;
        if (gdsVO != null)
        {
            // The stored value is treated as a percentage, so 25 becomes 0.25; without data the
            // ratio is 0.
            result = (float)gdsVO.VIPGGPExtra / 100;
        }
        return result;
    }

    public bool IsVipMonthlyGiftEnabled(PlayerInfo info)
    {
        bool isEnabled = false;
        int lv = GetVipMonthlyGiftRequirdLevel();
        if (info != null)
        {
            VIPState vipState = GetVipState(info);
            if (vipState == VIPState.Active)
                isEnabled = info.VIPLV >= lv;
        }
        return isEnabled;
    }
    public int GetVipMonthlyGiftRequirdLevel()
    {
        // int.MaxValue stands in for "no level offers the gift", so the level comparison in
        // IsVipMonthlyGiftEnabled can never pass; only an entry exactly equal to 1 counts.
        int level = int.MaxValue;
        if (gdsVO.VIPMonthlyGift != null)
        {
            for (int i = 0; i < gdsVO.VIPMonthlyGift.Length; ++i)
            {
                if (gdsVO.VIPMonthlyGift[i] == 1)
                {
                    level = i + 1;
                    break;
                }
            }
        }
        return level;
    }

    public bool IsVipRaiseTotalEnabled(PlayerInfo info)
    {
        if (gdsVO == null)
            return false;
        
        return IsVipFunctionEnabled(info, gdsVO.VIPRaiseTotal);
    }

    public bool IsVipImproveRecoveryEnabled(PlayerInfo info)
    {
        if (gdsVO == null)
            return false;
        return IsVipFunctionEnabled(info, gdsVO.VIPImproveRecovery);
    }

    public bool IsVipFunctionEnabled(PlayerInfo info, int[] data)
    {
        bool isEnabled = false;
        if (info != null)
        {
            VIPState vipState = GetVipState(info);
            // VIPLV is 1-based, so level 1 reads data[0]; the feature is on only for an Active VIP
            // whose entry is positive.
            int index = info.VIPLV - 1;
            if (vipState == VIPState.Active && data != null && 0 <= index && index < data.Length)
                isEnabled = data[index] > 0;
        }
        return isEnabled;
    }

    public string GetVipRaiseTotalEnabledString()
    {
        return "[FFFA51]";
    }

    public string GetVipImproveRecoveryEnabledString()
    {
        return "[FFFA51]";
    }

    public BossTowerMapVO GetBossTowerMap(int towerId, int floorId)
    {
        if (gdsVO.towerFloorMap != null && gdsVO.towerFloorMap.ContainsKey(towerId.ToString())
            && gdsVO.towerFloorMap[towerId.ToString()].ContainsKey(floorId.ToString()))
        {
            // The floor's data field is parsed with JsonFx on every call, so each call returns a
            // new object; a tower or floor that is not present gives null.
            BossTowerMapVO ret = JsonReader.Deserialize<BossTowerMapVO>(gdsVO.towerFloorMap[towerId.ToString()][floorId.ToString()].data);

            return ret;
        }
        return null;
    }

    public GDS_TowerEvent GetBossTowerMapEvent(int eventId)
    {
        if (gdsVO.towerEvent != null && gdsVO.towerEvent.ContainsKey(eventId.ToString()))
        {
            return gdsVO.towerEvent[eventId.ToString()];
        }
        return null;
    }

    // new boss tower api
    public string GetBossTowerVSBg(int towerId, int floorId)
    {
        // Same presence check as GetBossTowerMap on both the tower key and the floor key; a
        // missing entry yields null.
        if (gdsVO.towerFloorMap != null && gdsVO.towerFloorMap.ContainsKey(towerId.ToString())
            && gdsVO.towerFloorMap[towerId.ToString()].ContainsKey(floorId.ToString()))
        {
            return gdsVO.towerFloorMap[towerId.ToString()][floorId.ToString()].vsBg;
        }
        return null;
    }

    public string GetBossTowerBattleBg(int towerId, int floorId)
    {
        if (gdsVO.towerFloorMap != null && gdsVO.towerFloorMap.ContainsKey(towerId.ToString())
            && gdsVO.towerFloorMap[towerId.ToString()].ContainsKey(floorId.ToString()))
        {
            return gdsVO.towerFloorMap[towerId.ToString()][floorId.ToString()].battleBg;
        }
        return null;
    }

    public string GetBossTowerSoundName(int towerId, int floorId)
    {
        if (gdsVO.towerFloorMap != null && gdsVO.towerFloorMap.ContainsKey(towerId.ToString())
            && gdsVO.towerFloorMap[towerId.ToString()].ContainsKey(floorId.ToString()))
        {
            return gdsVO.towerFloorMap[towerId.ToString()][floorId.ToString()].soundName;
        }
        return null;
    }

    public int GetBossTowerOrderId(int towerId, int floorId)
    {
        if (gdsVO.towerFloorMap != null && gdsVO.towerFloorMap.ContainsKey(towerId.ToString())
            && gdsVO.towerFloorMap[towerId.ToString()].ContainsKey(floorId.ToString()))
        {
            return gdsVO.towerFloorMap[towerId.ToString()][floorId.ToString()].orderId;
        }
        // int.MinValue is returned for a tower or floor that is not present, so it cannot be
        // mistaken for a stored order id of 0 or more.
        return int.MinValue;
    }

    public int GetBossTowerFloorDifficultyLevel(int towerId, int floorId)
    {
        if (gdsVO.towerFloorMap != null && gdsVO.towerFloorMap.ContainsKey(towerId.ToString())
            && gdsVO.towerFloorMap[towerId.ToString()].ContainsKey(floorId.ToString()))
        {
            return gdsVO.towerFloorMap[towerId.ToString()][floorId.ToString()].difficultyLevel;
        }
        // A floor that is not present reports difficulty 1 instead of failing.
        return 1;
    }

    public GDS_GvGBuildingType GetGvGBuildingType(int type)
    {
        if (gdsVO.GvGBuildingType != null)
        {
            // Linear scan that returns the first entry whose type matches; null when none matches
            // or the array is missing.
            for (int i = 0; i < gdsVO.GvGBuildingType.Length; ++i)
            {
                if (gdsVO.GvGBuildingType[i].type == type)
                    return gdsVO.GvGBuildingType[i];
            }
        }
        return null;
    }

    public GDS_GvGBuildingUpgrade GetGvGBuildingUpgrade(int id)
    {
        if (gdsVO.buildUpgrades != null)
        {
            string key = id.ToString();
            if (gdsVO.buildUpgrades.ContainsKey(key))
                return gdsVO.buildUpgrades[key];
        }
        return null;
    }

    public GDS_GvGLeague GetGvGLeague(int id)
    {
        if (gdsVO.GvGLeague != null)
        {
            for (int i = 0; i < gdsVO.GvGLeague.Length; ++i)
            {   
                // Linear scan that returns the first league with a matching id; null when none
                // matches.
                if (gdsVO.GvGLeague[i].id == id)
                    return gdsVO.GvGLeague[i];
            }
        }
        return null;
    }
    
    public string GetDeckRank(int score)
    {
        if (gdsVO.DeckRank != null)
        {
            // Returns the first tier whose threshold exceeds the score; with thresholds 100 and
            // 200 in that order, 150 gives the second tier's name and 50 gives the first.
            for (int i = 0; i < gdsVO.DeckRank.Length; i++)
            {
                if (score < gdsVO.DeckRank[i].score)
                {
                    return gdsVO.DeckRank[i].name;
                }
            }
        }
        
        // A positive score at or above every threshold gets the last tier; a non-positive score
        // with no matching tier, or no tiers at all, gets an empty string.
        if (score > 0 && gdsVO.DeckRank != null && gdsVO.DeckRank.Length > 0)
        {
            return gdsVO.DeckRank[gdsVO.DeckRank.Length - 1].name;
        }
        else
        {
            return string.Empty;
        }
    }
    
    public int GetClassMaxLevel()
    {
        // The max level is the number of class-level entries, which assumes levels are keyed from
        // 1 with no gaps.
        return gdsVO.classLevel.Count;
    }

    public ClassLevel GetClassLevelConfig(int level)
    {
        if (level > GetClassMaxLevel())
        {
            return null;
        }
        
        ClassLevel gdsField = null;
        // Levels at or below the max but missing from the table, such as 0 or negative values,
        // leave gdsField null.
        gdsVO.classLevel.TryGetValue(level.ToString(), out gdsField);
        return gdsField;
    }

    public GDS_Talent GetTalentConfig(int talentID)
    {
        GDS_Talent info = null;
        // Scans the whole array without stopping, so when ids repeat, the last matching entry is
        // returned; null when no id matches.
        for (int i = 0; i < gdsVO.TalentLevel.Length; i++)
        {
            if (talentID == gdsVO.TalentLevel[i].id)
            {
                info = gdsVO.TalentLevel[i];
            }
        }
        return info;
    }

    void InitGvGBuildingDefaultConfig()
    {
    }

    // return centerPoint of this image
    public Vector2 GetGvGBuildingImageCenterToBaseCenter(string imageName)
    {
        InitGvGBuildingDefaultConfig();
        GvGBuildingsImageConfig config = null;
        // An image name with no config gives Vector2.zero.
        gdsVO.GvGBuildingsImgConfig.TryGetValue(imageName, out config);
        if (config != null)
        {
            return new Vector2(config.CenterPosX, config.CenterPosY);
        }
        return Vector2.zero;
    }

    public void FixTournamentRequire()
    {
        // Builds the type-keyed lookup only once: it is skipped when the lookup already exists or
        // when there is no source list.
        if (gdsVO.gaRequireTypeKeyDic != null || gdsVO.gaRequire == null)
            return;

        gdsVO.gaRequireTypeKeyDic = new TournamentRequireTypeKeyVO();
        foreach(TournamentRequireTypeKeyItem item in gdsVO.gaRequire)
        {
            // Each item is prepared with FixData before it is stored under its requireTypes value.
            item.FixData();
            gdsVO.gaRequireTypeKeyDic.requireTypes[item.requireTypes] = item;
        }
    }

    public void GetTournamentRequirementString(TournamentLeagueRequirement req, List<string> strList)
    {
        FixTournamentRequire();

        if(gdsVO.gaRequireTypeKeyDic == null)
            return;

        // A requirement with no parameters, or with a type missing from the lookup, adds nothing
        // to strList.
        if (req.requireParam == null || req.requireParam.Length == 0)
            return;

        if (!gdsVO.gaRequireTypeKeyDic.requireTypes.ContainsKey(req.requireType))
            return;

        TournamentRequireTypeKeyItem item = gdsVO.gaRequireTypeKeyDic.requireTypes[req.requireType];
        if (item.type == (int)Constant.TournamentRequirementType.Simple)
        {
            strList.Add("·    " + DataStr.getString(item.requireKey, req.requireParam));
        }
        else if (item.type == (int)Constant.TournamentRequirementType.Complex)
        {
            foreach (string param in req.requireParam)
            {
                // For complex requirements, each parameter is a 1-based index into keysArray, so
                // "2" selects keysArray[1]; out-of-range indexes are skipped, and a non-numeric
                // parameter makes int.Parse throw FormatException.
                int pos = int.Parse(param) - 1;
                if (0 <= pos && pos < item.keysArray.Length)
                    strList.Add("·    " + DataStr.getString(item.requireKey + "." + item.keysArray[pos]));
            }
        }
    }

    public Vector4 GetGvGBuildingCollision(string imageName)
    {
        InitGvGBuildingDefaultConfig();
        GvGBuildingsImageConfig config = null;
        // Returns the collision box as x, y, width and height; an image name with no config gives
        // Vector4.zero.
        gdsVO.GvGBuildingsImgConfig.TryGetValue(imageName, out config);
        if (config != null)
        {
            return new Vector4(config.CollisionX, config.CollisionY, config.CollisionW, config.CollisionH);
        }
        return Vector4.zero;
    }

    public float GetHoursCardUnlock(int star)
    {
        if (gdsVO.cardDelayUnlockConfig == null || gdsVO.cardDelayUnlockConfig.Count <= 0)
        {
            return 0;
        }
        GDS_CardDelayUnlock cardDelay = null;
        gdsVO.cardDelayUnlockConfig.TryGetValue(star.ToString(), out cardDelay);
        if (cardDelay == null)
        {
            return 0f;
        }
        // cooldown_time is in seconds and is converted to hours, so 7200 gives 2; a missing table
        // or an unknown star gives 0.
        return cardDelay.cooldown_time / 3600f;
    }

    public NewBossTowerGDS.NewbosstowerMapVO GetNewBossTowerMapGDS(int mapId)
    {
       // Indexes newTowerFloorMap directly by the decimal string of mapId, without the presence
       // check the other tower lookups perform first.
       return gdsVO.newTowerFloorMap[mapId.ToString()];
    }
}
