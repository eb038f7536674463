/*
 * Holds tournament league listings and the 3v3 team tournament data around them. League items map
 * a league type to a display color and a 3v3 period to a localized label. The 3v3 party VO derives
 * per-slot lock flags and the first editable slot from server states, while the edit VO lays one
 * squad's four decks into a flat three-squad slot list, records their ids, and after editing reads
 * the same four slots back to detect changes and serialize them as JSON. Reward and history VOs
 * mark collected or ranked rewards and filter arena entries by league type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TournamentLeagueItemVO
{
    /// <summary>
    /// Read by GetLeagueTypeColor after clamping the type to 1..4, so index 0..3 serves types 1..4.
    /// </summary>
    private static Color[] leagueColors = new Color[] {
        new Color(0.945098037f, 0.8392157f, 0.450980365f, 1),
        Color.white,
        new Color(0.858823538f, 0.5568628f, 0.30588236f, 1),
        new Color(0.643137276f, 0.4705882f, 0.9019608f, 1),
    };
    public string id;
    public string name;
    public string season; //赛季
    public long remainTime;
    public int leagueType;
    public TournamentLeagueRequirement[] requires;
    public string pic;
    public string rewardpic;
    public TournamentRewards rewards;

    public int roundsAtk;

    //3v3
    public Tournament3v3Period arena3v3;
    /// <summary>
    /// True only for periods strictly between None and Settle in enum order; None, Settle and
    /// anything after Settle give false.
    /// </summary>
    public bool isArena3v3 { get { return arena3v3 > Tournament3v3Period.None && arena3v3 < Tournament3v3Period.Settle; } }
    public string arena3v3Period
    {
        get
        {
            // Periods without a case, such as None or Settle, give an empty string.
            switch (arena3v3)
            {
                case Tournament3v3Period.Enroll: return DataStr.getString("teamLeague.status.enroll");
                case Tournament3v3Period.Deploy: return DataStr.getString("teamLeague.status.prepare");
                case Tournament3v3Period.PreBattle: return DataStr.getString("teamLeague.status.beforeBattle");
                case Tournament3v3Period.Battle: return DataStr.getString("teamLeague.status.battle");
                default: return string.Empty;
            }
        }
    }
    public static Color GetLeagueTypeColor(int type, bool is3v3)
    {
        // The 3v3 flag wins over type and gives one fixed color; otherwise type is clamped, so 0
        // or below reads the first color, 7 reads the fourth, and type 3 reads leagueColors[2].
        return is3v3 ? new Color(66 / 255f, 1, 191 / 255f, 1) : leagueColors[Mathf.Clamp(type, 1, 4) - 1];
    }
}

public class TournamentLeagueListVO : BaseVO
{
    public TournamentLeagueItemVO[] leagues;
}

//3v3
public class Tournament3v3EnrollVO : BaseVO
{
    public string name;
    public int enroll;
    public Tournament3v3MemberVO[] members;
}
	
public class Tournament3v3InviteVO : BaseVO
{
    public Tournament3v3MemberVO member;
}

public class Tournament3v3MemberVO : GuildMemberVO
{
    public int invite;
}

public class Tournament3v3PartyVO : BaseVO
{
    public DeckItemVO[] party;
    public int[] states;
    public bool canEdit;
    public bool[] locked;
    public int editIndex;

    /// <summary>
    /// Derives locked and editIndex from states: if any state is 2, only slots with state 2 stay
    /// unlocked, otherwise only slots with state 0 do. Example: states {0,2,1} gives locked
    /// {true,false,true} and editIndex 1; states {0,1,0} gives {false,true,false} and editIndex 0.
    /// </summary>
    public void FixData()
    {
        // A null or empty states array yields an empty locked array and leaves editIndex
        // unchanged.
        if (states == null || states.Length <= 0)
        {
            locked = new bool[0];
            return;
        }

        bool select = false;
        for (int i = 0; i < states.Length; ++i)
        {
            if (states[i] == 2)
            {
                select = true;
                break;
            }
        }

        locked = new bool[states.Length];
        for (int j = 0; j < states.Length; ++j)
        {
            locked[j] = select ? states[j] != 2 : states[j] != 0;
        }

        // editIndex becomes the first unlocked slot; when every slot is locked it keeps its
        // previous value.
        for (int k = 0; k < locked.Length; ++k)
        {
            if (!locked[k])
            {
                editIndex = k;
                break;
            }
        }
    }
}

public class Tournament3v3EditVO : BaseVO
{
    public MirrorDeckItemVO[] party;
    public DeckItemVO[] cards;

    /// <summary>
    /// Flat slot list, four per squad in squad order, filled by FixData.
    /// </summary>
    public List<DeckItemVO> slots = new List<DeckItemVO> ();

    /// <summary>
    /// origin holds the ids loaded for the edited squad and result those read back by ParseResult;
    /// both hold four entries, with 0 for an empty slot.
    /// </summary>
    private int[] origin = new int[4];
    private int[] result = new int[4];

    /// <summary>
    /// Serializes result, so it reflects the edit only after ParseResult has run.
    /// </summary>
    public string resultSerialization { get { return JsonFx.Json.JsonWriter.Serialize(result); } }

    /// <summary>
    /// Appends 4*squad nulls, then the four party decks, then nulls for the later squads; for squad
    /// 1 that is 4 nulls, 4 party entries and 4 nulls, 12 in all. Each present deck gets mirrorId
    /// -(i+1), so -1..-4, which is recorded in origin. slots is appended to and not cleared here.
    /// </summary>
    public void FixData(int squad)
    {
        for (int i = 0; i < 4 * squad; i++)
        {
            slots.Add(null);
        }
        for (int i = 0; i < 4; i++)
        {
            MirrorDeckItemVO deck = (party != null && i < party.Length) ? party[i] : null;
            if (deck != null)
            {
                deck.mirrorId = -1 * (i + 1);
                origin[i] = deck.mirrorId;
                slots.Add(deck);
            }
            else
            {
                origin[i] = 0;
                slots.Add(null);
            }
        }
        // 3 - squad - 1 counts the squads after this one; for squad 2 it is 0, so nothing more is
        // appended.
        for (int i = 0; i < 4 * (3 - squad - 1); i++)
        {
            slots.Add(null);
        }
    }

    /// <summary>
    /// Reads slots 4*squad..4*squad+3 from decks into result, treating indexes past decks.Count as
    /// empty, and returns true as soon as any entry differs from origin.
    /// </summary>
    public bool ParseResult(List<DeckItemVO> decks, int squad)
    {
        for (int i = 0; i < 4; i++)
        {
            int index = 4 * squad + i;
            DeckItemVO deck = (index < decks.Count) ? decks[index] : null;
            if (deck == null)
            {
                result[i] = 0;
            }
            else if (deck is MirrorDeckItemVO)
            {
                // Mirror decks are checked before the base case because a MirrorDeckItemVO is also
                // a DeckItemVO and would otherwise report its gid.
                result[i] = (deck as MirrorDeckItemVO).mirrorId;
            }
            else
            {
                result[i] = deck.gid;
            }
        }
        for (int i = 0; i < 4; i++)
        {
            if(origin[i] != result[i])
            {
                return true;
            }
        }
        return false;  
    }
}

public class Tournament3v3RewardsVO : BaseVO
{
    public ArenaRewardVO[] battle;
    public ArenaRewardVO[] victory;

    public int battleCount;
    public int victoryRank;
    
    /// <summary>
    /// Counts battle rewards whose bCollected is set, so it reflects FixData only after that has
    /// run.
    /// </summary>
    public int collectedNum
    {
        get
        {
            int num = 0;
            for (int i = 0; i < battle.Length; ++i)
            {
                num += battle[i].bCollected ? 1 : 0;
            }
            return num;
        }
    }

    /// <summary>
    /// Marks each battle reward collected when battleCount reaches its points, so battleCount 5
    /// collects rewards with points up to 5, and flags each victory reward whose inclusive
    /// lowRank..highRank range contains victoryRank. Both arrays must be non-null.
    /// </summary>
    public void FixData()
    {
        for (int i = 0; i < battle.Length; ++i)
        {
            battle[i].bCollected = battleCount >= battle[i].points;
            battle[i].keyMoreTip = null;
        }
        for (int i = 0; i < victory.Length; i++)
        {
            victory[i].bRankHere = victoryRank >= victory[i].lowRank && victoryRank <= victory[i].highRank;
        }
    }
}

public class TArenaItem
{
    public int leagueType;
    public string seasonname;
    public int arenaid;
}
public class TournamentHistoryVO : BaseVO
{
    public TArenaItem[] globalArena;

    /// <summary>
    /// Returns a new list of entries whose leagueType equals type, in array order; no match gives
    /// an empty list.
    /// </summary>
    public List<TArenaItem> GetArenaByType(int type)
    {
        List<TArenaItem> list = new List<TArenaItem>();
        foreach(TArenaItem vo in globalArena)
        {
            if (vo.leagueType == type)
            {
                list.Add(vo);
            }
        }
        return list;
    }
}
