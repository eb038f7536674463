/**
 * The local settings PlayerPrefsProxy keeps in memory (read from and written to PlayerPrefs).
 */
public class PlayerPrefsVO
{
	public bool music;
	public bool sfx;
	public bool hasPopedPlayGamesLogin;
	public bool isShowNewInventory;
	public string privetor_id;
	public string email;
	public string naid;
	public string access_token;
	public string lang;
	public bool switchAppLang;
	public string gaid;
	public int exchangeshopTimestemp;
	public bool isExchangeshopUpdate;
	public bool isBindPrivetorId;
	public int FTEStatus;
	public bool isReadCastleStory;
	public QuestMode mQuestMode;
	public bool isEquipmentModeEntered;
	public bool isArenaModuleEntered;
	public bool isGuildModuleEntered;

	public bool pushAPRecovery;
	public bool pushBPRecovery;
	public bool pushBTRecovery;
	public bool pushCEStart;
	public bool pushCERushEnd;
	public bool pushWBStart;
	public bool pushBossEnd;
	public bool pushGVGPrepare;
	public bool pushGVGStart;
	public bool pushGVGReward;
	public bool pushArenaStart;
	public bool pushMonthlyCard;

	/** true when the player signs in with a saved account (naid and its access token) */
	public bool useNaidLogin()
	{
		return !string.IsNullOrEmpty(naid) && !string.IsNullOrEmpty(access_token);
	}
}
