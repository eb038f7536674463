using System.Collections.Generic;

/**
 * The game data set (GDS): the static tables the server sends at start (and the client caches),
 * read through GDSProxy. Tables keyed by id come as JSON objects, so their keys are strings.
 */
public class GDSVO
{
	/** cards by id (evolved forms have the suffix "0000".."0002") */
	public Dictionary<string, GDS_CardVO> card;
	/** card growth per level */
	public Dictionary<string, GDS_GrowVO> grow;
	/** costs and exp per star */
	public Dictionary<string, GDS_RareVO> rare;
	/** exp factor per evolve level */
	public Dictionary<string, GDS_CardEvloveLevelVO> evolveLevel;
	/** cards that give a fixed level or exp when used as feeders, by card id */
	public Dictionary<string, GDS_SpecialEnhanceVO> specialEnhance;
	/** foil costs per tier ("5" is the tier 4 recast) */
	public Dictionary<string, GDS_FoilVO> foil;
	/** speed embedding per speed level */
	public Dictionary<string, GDS_SpeedUp> cardSpeedUp;
	public Dictionary<string, GDS_FuseStone> fuseStone;
	/** extraction costs per card star */
	public Dictionary<string, GDS_Extraction> extraction;
	/** card ids per decompose level */
	public Dictionary<string, int[]> CardSacrificeCards;
	/** what decomposing gives, per decompose level */
	public Dictionary<string, GDS_Decompose_New> CardSacrificeDrop;
	/** unlock delay per card star */
	public Dictionary<string, GDS_CardDelayUnlock> cardDelayUnlockConfig;

	/** equipment kinds by subtype */
	public Dictionary<string, GDS_EquipmentGeneralInfo> EquipmentGeneralInfo;
	/** equipment levels by subtype */
	public Dictionary<string, GDS_EquipmentLevelsInfo> EquipmentLevelsInfo;
	public GDS_EquipSacrifyScale equipSacrifyScale;

	/** the player level that unlocks each feature (e.g. "equip", "arena", "guild") */
	public Dictionary<string, string> FuncUnlockLv;

	public GDS_MonthlyCard monthCard;

	/** OTA resource versions */
	public OTAVersionVO[] ota;
	public string[] imgBoss;
	public string[] imgQuest;
	public LoadingBGConfig[] OTALoadingBGsConfig;

	/** VIP benefits, one value per VIP level (index 0 is VIP 1) */
	public int[] VIPCardEnhanceBonus;
	public int[] VIPDoubleGuildBossReward;
	public int[] VIPGVGDonation;
	public int[] VIPBPIncreasement;
	public int[] VIPAPIncreasement;
	public int[] VIPBPImproveRecovery;
	public int[] VIPImproveRecovery;
	public int[] VIPRaiseTotal;
	public int[] VIPMoreDeck;
	public int[] VIPGuildBonus;
	public int[] VIPMonthlyGift;
	/** extra guild points in percent */
	public int VIPGGPExtra;
	/** item id and count given at the VIP introduction */
	public int[] VIPFteItemInfo;
	public string[][] VIPBenefitsConfig;

	/** boss tower floors: tower id -> floor id -> floor */
	public Dictionary<string, Dictionary<string, GDS_TowerFloorMap>> towerFloorMap;
	public Dictionary<string, GDS_TowerEvent> towerEvent;
	/** the level that unlocks the boss tower */
	public int towerMapUnlockLimit;
	/** new boss tower maps by map id */
	public Dictionary<string, NewBossTowerGDS.NewbosstowerMapVO> newTowerFloorMap;

	public GDS_GvGBuildingType[] GvGBuildingType;
	public Dictionary<string, GDS_GvGBuildingUpgrade> buildUpgrades;
	public GDS_GvGLeague[] GvGLeague;
	/** building images by image name */
	public Dictionary<string, GvGBuildingsImageConfig> GvGBuildingsImgConfig;
	/** battle ground backgrounds by map name */
	public Dictionary<string, GvGBattleGroundBGImageConfig> GvGBGConfig;

	/** deck ranks by rising score */
	public GDS_DeckRank[] DeckRank;

	/** class levels by level */
	public Dictionary<string, ClassLevel> classLevel;
	/** talents */
	public GDS_Talent[] TalentLevel;
	/** talent levels: talent id -> level -> level */
	public Dictionary<string, Dictionary<string, TalentLevel>> talentLevel;

	/** guild crest parts */
	public GDS_CrestStyle[] CrestStyle;
	public GDS_CrestEmblem[] CrestEmblem;
	public GDS_CrestColor[] CrestColor;

	/** skills by id (DeckProxy.skillGds) */
	public Dictionary<string, SkillVO> skill;
	/** secretary speeches by id */
	public Dictionary<string, SecretarySpeechVO> SecretarySpeech;
	/** sound event -> sound file names (OTAFabricSoundsManager) */
	public Dictionary<string, string> SoundNames;

	/** tournament requirement kinds */
	public TournamentRequireTypeKeyItem[] gaRequire;
	/** gaRequire by requireTypes, built by GDSProxy.FixTournamentRequire */
	public TournamentRequireTypeKeyVO gaRequireTypeKeyDic;

	public GDS_EquipmentLevelsInfo GetEquipmentLevelsInfo(int id)
	{
		GDS_EquipmentLevelsInfo info = null;
		if (EquipmentLevelsInfo != null)
		{
			EquipmentLevelsInfo.TryGetValue(id.ToString(), out info);
		}
		return info;
	}

	/**
	 * The player level that unlocks a feature; 0 when the feature has no lock.
	 */
	public int ParseFuncUnlockLv(string funcName)
	{
		string value = null;
		int level = 0;
		if (FuncUnlockLv != null && funcName != null && FuncUnlockLv.TryGetValue(funcName, out value))
		{
			int.TryParse(value, out level);
		}
		return level;
	}
}
