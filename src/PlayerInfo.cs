/*
 * Holds a player's profile, currencies and stamina values as public fields, with small value types
 * for foil marks, GVG points, unlock entries and guild crests. The quest-mode properties read
 * PlayerPrefsProxy.crtQuestMode on every get and return either the normal or the nightmare copy of
 * each AP and BP value, so their results change as soon as that mode changes. IsQuestModeLocked
 * passes the question to the PlayerInfoProxy registered with ApplicationFacade, and GetFoilMark
 * finds the foilItems entry for a clan.
 */
using System.Collections.Generic;

public class PlayerInfo
{
	//internal info that server doesn't care
	public int curNAP = 10;
	public int maxNAP = 100;
	public int curNBP = 20;
	public int maxNBP = 200;
	public int recoverAPSpeed = 180;
	public int recoverBPSpeed = 60;
	public int recoverNAPSpeed = 180;
	public int recoverNBPSpeed = 60;
	public int worldId = 1;

	public string uid;
	public string UDID;
	public string name;
	public int createTime;
	public int clan;
	public int exp;
	public int lastExp;
	public int nextExp;
	public int level;
	public int gold;
	public int gems;
	public int worldgems;
	public int curAP;
	public int maxAP;
	public int curBP;
	public int maxBP;
	public int maxCard;
	public int curCard;
	public int curFriend;
	public int maxFriend;
	public int friendPoint;
	public int towerToken;
	public int points;
	public int fte;
	public string fteEx;
	public int rank;
	public string deckRank;
	public int deckATK;
	public int deckHP;
	public int star;
	public int hero;
	public int heroImg;
	public int recoverAP;
	public int recoverBP;
	public int recoverNAP;
	public int recoverNBP;
	public int totalCost;
	public int pvewin;
	public int pvpwin;
	public int pvplose;
	public bool arenaLocked;
	public int lifeTimeSpent;
	public string lastPurchase;
	public string lastLogin;
	public string countryCode;
	public int longestStreak;
	public int uniqueCards;
	public int maxSquad;
	public string dateJoined;
	public LevelUpVO levelup;

	public string facebookId;
	public string gamecenterId;
	public Dictionary<string, int> achievments;
	public Dictionary<string, int> leaderboard;
	public DeckItemVO leaderCard;
	public int flagId;
	public int newMail = -1;
	public bool eventCenter = true;

	public S_PlyaerInfoFix fixData;
	public UnlockDataVO[] unlockData;

	public float curActionPoint = -1;
	public float maxActionPoint = -1;

	public float curLp = -1;
	public float maxLp = -1;

	public int pvp;
	public int wood;
	public int stone;
	public int kingdom;
	public int castlesNumber;
	public int guildStatus;

	public bool firstEventCenterPop;
	public int eventCenterVersion;
	public bool globalPackChanged;

	public int VIPEXP;
	public int VIPLV;
	public long VIPLeftSecs;
	
	public int VIPEXPIncreament; //Server side is a summary of last login and current login
	public int VIPEXPOfLV; // EXP for current VIPLV
	public float VIPEXP_RAW; //Broke the calculation of VIPEXPPercent = VIPEXPIncreament / VIPEXPOfLV, same for following

	public int VIPEXPOfCurrentLV; // Current VIPEXP in current level
	public int monthEndSec;
	public int monthDailyGiftSec;
	public int feat;

	public bool isSurvey;
	public DailyReward newPlayerDaily;
	public FoilMarksVO[] foilItems;
	
	//quest mode
	public int APFromQuestMode
	{
		get
		{
			// Every mode other than EQM_Nightmare falls through to curAP. For example, with the
			// default nightmare value this returns 10 in nightmare mode, and curAP in any other
			// mode.
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? curNAP : curAP;
		}
	}
	public int MaxAPFromQuestMode
	{
		get
		{
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? maxNAP : maxAP;
		}
	}
	public int BPFromQuestMode
	{
		get
		{
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? curNBP : curBP;
		}
	}
	public int MaxBPFromQuestMode
	{
		get
		{
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? maxNBP : maxBP;
		}
	}
	public int APRecoverFromQuestMode
	{
		get
		{
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? recoverNAP : recoverAP;
		}
	}
	public int BPRecoverFromQuestMode
	{
		get
		{
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? recoverNBP : recoverBP;
		}
	}
	public int APRecoverSpeedFromQuestMode
	{
		get
		{
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? recoverNAPSpeed : recoverAPSpeed;
		}
	}
	/// <summary>
	/// Unlike APRecoverSpeedFromQuestMode, the mode comes from the caller rather than from
	/// PlayerPrefsProxy, so a mode other than the current one can be queried. Passing EQM_Nightmare
	/// returns recoverNAPSpeed, which is 180 unless it has been overwritten.
	/// </summary>
	public int GetAPRecoverSpeedFromQuestMode(QuestMode questMode)
	{
		return questMode == QuestMode.EQM_Nightmare ? recoverNAPSpeed : recoverAPSpeed;
	}
	public int BPRecoverSpeedFromQuestMode
	{
		get
		{
			return PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? recoverNBPSpeed : recoverBPSpeed;
		}
	}
	public bool IsQuestModeLocked(QuestMode mode)
	{
		// The as cast yields null both when nothing is registered under that name and when the
		// registered object is another type.
		PlayerInfoProxy proxy = ApplicationFacade.Instance.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
		// Without a proxy every mode is reported as locked, so callers treat the mode as
		// unavailable rather than failing.
		return proxy != null ? proxy.IsQuestModeLocked(mode) : true;
	}

	public FoilMarksVO GetFoilMark(int clan)
	{
		// A foreach over a null array would throw, so a missing list is treated the same as no
		// match.
		if (foilItems == null)
		{
			return null;
		}

		// The scan returns the first entry whose clan matches. If the array holds two entries for
		// the same clan, the later one is never returned.
		foreach (FoilMarksVO item in foilItems)
		{
			if (clan == item.clan)
			{
				return item;
			}
		}

		return null;
	}
}

/// <summary>
/// One entry per clan, as found by GetFoilMark. Each reward is an item id paired with its count.
/// </summary>
public class FoilMarksVO
{
	public int clan;
	public int commonItemId;
	public int commonItemCount;
	public int rareItemId;
	public int rareItemCount;
	public int recastItemId;
	public int recastItemCount;
	public int doubleItemId;
	public int doubleItemCount;
}

/// <summary>
/// Carries the same four action-point and life-point values as PlayerInfo. Here they have no -1
/// defaults, so a new instance starts at 0.
/// </summary>
public class PlayerInfoForGVG {
	public float curActionPoint;
	public float maxActionPoint;
	public float curLp;
	public float maxLp;
}

public class UnlockDataVO
{
	public bool unlock;
	public int unlockID;
	public UnlockCondition[] conditions;//conditions due to the resason of server side, actually it is a one to one match
}

public class GuildData
{
	public string guildName;
	public int crestStyleId;
	public int crestBaseColor;
	public int crestPrimaryColor;
	public int crestEmblem;
}
