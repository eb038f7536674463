/*
 * Data objects for the arena screens, filled from server replies, plus FixData passes that work
 * out client-side flags. BigArenaVO.FixData walks its children. Each SmallArenaVO.FixData stamps
 * the current time, marks might rewards collected by comparing points, picks rewardStatus and
 * flags the rank reward band that contains rank. FightingRoomVO.FixData runs the same pass on its
 * arena, then marks every rival when battles are used up. ArenaRankingListVO.mergeSelfData copies
 * the ranking arrays into lists and aligns guild ranks. PVPBaseVO gives the reward, ranking and
 * result rows that derive from it date and time formatting helpers.
 */
using System;
using PrideRo;

public class ArenaReqVO
{
    public int min;
    public int max;
    public bool locked;
    public string type;
    public string[] parameters;
}

public class SmallArenaVO
{
    public string start;
    public string end;
    public int downCount;
	public string name;
	public string rating; //might pool rating
    public int streak;
    public int win;
    public int fail;
    public int rank;
    public int points;
    public int chainEnd; //连胜时间戳
    public int childId;
    public int bigArena;
    public int streakBonus;
    public string rewardStatus;
    public ArenaReqVO []limit;
    public AllRewardsVO rewards;
    public string desc;
    public int refreshGems;
    public int refreshTime;
    public int timestamp;
    public int playerCount;
    public int arenaStatus;
    public int costType;
    public int costValue;
    public int startDownCount;
    public bool isGlobal;

	//BattleNum
	public int battleLeftCount;
	public int battleMaxCount;

    /// <summary>
    /// Needs rewards, rewards.might and rewards.rank to be non-null, or a NullReferenceException is
    /// thrown. GetCollectedNum only counts correctly after this has run.
    /// </summary>
    public void FixData()
    {
        // The timestamp is refreshed on every call, so it records when the data was last fixed.
        timestamp = PrideRo.Utils.ToUnixTime(DateTime.Now);
        foreach (ArenaRewardVO vo in rewards.might)
        {
            // Example: with points 150 and might thresholds 100 then 200, the first is collected
            // and the second is not.
            vo.bCollected = points >= vo.points;
            // Only the first collected reward in array order fills rewardStatus, and only while it
            // is still null or empty. A value already present from the server is kept.
            if (vo.bCollected && String.IsNullOrEmpty(rewardStatus))
            {
                rewardStatus = vo.ratingName;
            }
        }
        foreach (ArenaRewardVO vo in rewards.rank)
        {
            // Both ends of the band are inclusive. With the field defaults (lowRank 0, highRank
            // -1) no rank can match.
            vo.bRankHere = rank >= vo.lowRank && rank <= vo.highRank; 
        }
    }

    /// <summary>
    /// Reads the bCollected flags that FixData set. Before FixData they keep whatever the reply
    /// held.
    /// </summary>
    public int GetCollectedNum()
    {
        int num = 0;
        foreach (ArenaRewardVO vo in rewards.might)
        {
            num += vo.bCollected ? 1 : 0;
        }
        return num;
    }

    public int GetTotalNum()
    {
        return rewards.might.Length;
    }

    /// <summary>
    /// Returns true as soon as any requirement is locked. An empty limit array gives false, and a
    /// null one throws.
    /// </summary>
    public bool isForbidden()
    {
        foreach (ArenaReqVO p in limit)
        {
            if (p.locked) return true;
        }
        return false;
    }
}

/// <summary>
/// 竞技场集
/// </summary>
public class BigArenaVO : BaseVO
{
	public int bigArenaId;
	public string bigArenaName;
	public string bigDesc;

	public SmallArenaVO[] children;
	public SmallArenaVO[] childArenas;
	public int refreshed;
	public bool displayItem;

	/// <summary>
	/// Starts at -1 until a reply sets it.
	/// </summary>
	public int specialItemCountdown = -1;
	public int specialItemId;

	public MightPool mightPool;

    /// <summary>
    /// Fixes only the arenas in children. childArenas is left as it is, and a null children array
    /// throws.
    /// </summary>
    public void FixData()
    {
        foreach (SmallArenaVO smallvo in children)
        {
            smallvo.FixData();
        }
    }
}

public class MightPool
{
    public int mightPoolMax;
    public int mightPoolCurrent;
}

public class FightingRoomVO : BaseVO
{
    public ArenaRivalItemVO[] rivals;
    public SmallArenaVO smallArena;
	public MightPool mightPool;

	/// <summary>
	/// A room without smallArena is left untouched.
	/// </summary>
	public void FixData()
    {
        if (smallArena != null)
        {
            smallArena.FixData();
            // A battleMaxCount of 0 or less skips the marking. Example: max 5 and left 0 marks
            // every rival, while max 5 and left 2 marks none.
            if (rivals != null && smallArena.battleMaxCount > 0 && smallArena.battleLeftCount <= 0)
            {
               for (int i = 0; i < rivals.Length; i++)
               {
                   rivals[i].useUpBattleTimes = true;
               }
            }
        }
    }
}

public class StreakItemUsedVO : BaseVO
{
    public int chainEnd;
}
//===
public class AllRewardsVO
{
    public ArenaRewardVO[] might;   //战力奖励
    public ArenaRewardVO[] rank;    //名次奖励
}

public class ArenaRewardVO : PVPBaseVO
{
    public int lowRank;
    /// <summary>
    /// With lowRank at 0, this default keeps bRankHere false until the reply sets a real band.
    /// </summary>
    public int highRank = -1;
    public int points;
	public string ratingName;
	public string rating = "C";

    public bool bCollected;
    public bool bRankHere;

	public RewardCardVO[] card;
	public RewardItemVO[] extra;
	public EquipmentData[] equipment;

	public string keyMoreTip = "Arena.moreMight";

    public bool fix_isSelfHere;

	/// <summary>
	/// Each of extra and equipment is skipped when null. The card array is not touched.
	/// </summary>
	public void fixData()
	{
		if (extra != null)
		{
			foreach (RewardItemVO r in extra)
			{
				r.fixData();
			}
		}
		if (equipment != null)
		{
			for (int i = 0, icnt = equipment.Length; i < icnt; i++)
			{
				equipment[i].fixData();
			}
		}
	}
}

public class RewardItemVO: RewardBaseVO
{
	public override void fixData()
	{
		base.fixData();
	}
}
//===

public class ArenaRankingListVO : BaseVO
{
	public int uid;
    public ArenaRankingVO[] top;
    public ArenaRankingVO self;

	public CastleGuildRankVO[] guildRankList;
	public CastleGuildRankVO selfRank;

	public int specialItemCountdown;
	public int specialItemId;
	public AllRewardsVO rewards;

    public System.Collections.Generic.List<ArenaRankingVO> result;
	public System.Collections.Generic.List<CastleGuildRankVO> guildresult;
	
	/// <summary>
	/// hasSolo is false only for Guild, and hasGuild is false only for Solo. Any other value,
	/// including the default All, shows both.
	/// </summary>
	public int eventType = (int)RankListTypeEnum.All;
	public bool isGlobal = false;
	public bool isDummy;
	public int bigArena;
	public int scoreId = -1;

	public int globalRankLimitation = -1;

	public bool hasSolo{
		get
		{
			return eventType != (int)RankListTypeEnum.Guild;
		}
	}
	
	public bool hasGuild{
		get
		{
			return eventType != (int)RankListTypeEnum.Solo;
		}
	}
    
    /// <summary>
    /// The List constructor copies the array elements into a new list, so each list can be changed
    /// without changing the array, but the row objects are shared. When top or guildRankList is
    /// null, result or guildresult keeps its earlier value.
    /// </summary>
    public override void mergeSelfData()
    {
        if (top != null)
        {
            result = new System.Collections.Generic.List<ArenaRankingVO>(top);
        }
		if (guildRankList != null)
		{
			guildresult = new System.Collections.Generic.List<CastleGuildRankVO>(guildRankList);
		}
		FixMyGuildRank();
    }

	public void FixMyGuildRank()
	{
		// For a global list, the player's guild rank is looked up again among the returned
		// entries. It stays -1 when no entry matches both guild id and worldId. selfRank.guildItem
		// and every entry's guildItem must be non-null.
		if(isGlobal && (selfRank != null))
		{
			selfRank.rank = -1;
			if(guildRankList != null)
			{
				foreach(CastleGuildRankVO vo in guildRankList)
				{
					if(vo.guildItem.id == selfRank.guildItem.id && vo.worldId == selfRank.worldId)
					{
						selfRank.rank = vo.rank;
						break;
					}
				}
			}
		}
		// Copies each entry's rank into its guildItem, so code that only holds the GuildItem sees
		// the same rank.
		if(guildRankList != null)
		{
			foreach(CastleGuildRankVO vo in guildRankList)
			{
				vo.guildItem.rank = vo.rank;
			}
		}
	}
	
}

public class ArenaRankingVO: PVPBaseVO
{
	public int uid;
    public string name;
    public int rank;
	public int averageATK;
    public string leader;
    public int points;
	public string guildName;
    public int serverId;
	public string win;  
}

public class CastleGuildRankVO
{
	public int rank;
	public int points;
	public int worldId;
	public string guildName;
	public GuildItem guildItem;
}

public class RewardCardVO : DeckItemVO
{   
}

public class SpecialItemVO
{
	public int itemId;
	public int points;
}

public class PVPResultVO : BaseVO
{
    public string rivalName;
    public string winner;
    public ResultRowVO[] thirdResult;
	public SpecialItemVO specialItems;
}

public class ResultRowVO: PVPBaseVO
{
    public string type;
    public float point;
	public int streakBonus;
}

public class ResultExtVO: PVPBaseVO
{
    public string key;
    public string val;
}

//===
public class PVPBaseVO
{
    /// <summary>
    /// Index 0 is filler, so DateTime.Month values 1 to 12 map straight to the month abbreviations.
    /// </summary>
    private static string[] M_KEY = new string[13]
	{
		"0", "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"
	};

    /// <summary>
    /// The string must match "yyyy-MM-dd HH:mm:ss" exactly, or ParseExact throws a FormatException.
    /// The null provider means the current culture is used.
    /// </summary>
    public System.DateTime str2DataTime(string s)
    {
        System.DateTime dt = System.DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", null);
        return dt;
    }

    public string strMonthDate(string s)
    {
        System.DateTime dt = System.DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", null);
        // The day is printed without padding, so day 5 becomes "5", not "05".
        return M_KEY[dt.Month] + " " + dt.Day;
    }

    /// <summary>
    /// Whole days are dropped because hours wrap at 24. Example: 90061 gives h = 25 % 24 = 1 and
    /// remainder 61, so m = 1 and s = 1, which yields "1:01:01".
    /// </summary>
    public string ts2HMS(long ts)
    {
        long h = ts / 3600;
        h = h % 24;
        ts = ts % 3600;
        long m = ts / 60;
        long s = ts % 60;
        return string.Format("{0}:{1:00}:{2:00}", h, m, s);
    }
}

public class PVPInfoVO : PVPResultVO
{
	public BattleInfoVO battle;
	public BattleInfoVO[] battles;
	public BossTowerMapBattleVO bossTowerMapInfo;
}
