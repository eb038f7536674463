/*
 * Holds tournament arena data: daily and season rewards, battle counters with recovery times in
 * seconds, rivals, combos, requirements and refresh settings. RefreshData records Unity's realtime
 * clock at construction.
 */
using UnityEngine;

public class TournamentRewards
{
    public ArenaRewardVO[] daily;
    public ArenaRewardVO[] season;
    public int dailyRank;
    public int seasonRank;
}
public class TournamentResetTimeCountVO : BaseVO
{
    public int battleLeftCount;
    public long recoverRemain;	// seconds
}

public class TournamentArenaType
{
    /// <summary>
    /// Same value as TournamentType.RANDOM_ARENA, but a mutable static field rather than a
    /// constant.
    /// </summary>
    public static string RANDOM_ARENA="RandomArena";
}
public class TournamentArenaVO : BaseVO
{
    public string id;
    public string name;
    public long remainTime;
    public bool isInLeague;
    public long HP;
    public long ATK;
    public int rank;
    public int win;
    public int streak;
    public string deckRank;
    public int battleLeftCount;
    public int battleMaxCount;
    public long recoverRemain;	// seconds
    public int resetCountCost;
    public int resetTimeCost;
    public int leagueType;	// 1-青铜 2-白银 3-黄金 4-紫钻
    public int roundsAtk;	// 150%的ATK

    // update battle target logic
    public string[] atkDeckRanks;
    public RefreshData refreshData;
    public bool canUpdate;
    
    public TournamentLeagueRequirement[] requires;
    public ComboItemVO[] combos; // combos
    public ArenaRivalItemVO[] rivals;
    public TournamentRewards rewards;
    
    public int ticketId;

    public bool Is3V3()
    {
        // 3v3 is recognized only by the exact, case-sensitive id string.
        return id == "3v3";
    }
}

public class RefreshData
{
    public int refreshGems;
    public int cooldownTime;
    public int refreshTime;
    public float timeStamp;

    public RefreshData()
    {
        // Seconds since startup at construction; later field assignments leave it unchanged.
        timeStamp = Time.realtimeSinceStartup;
    }
}
