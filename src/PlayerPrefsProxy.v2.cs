/*
 * Keeps a cached copy of the player's local settings in a PlayerPrefsVO and writes every change
 * through to Unity PlayerPrefs under the string keys declared below. LoadPlayerPrefs fills the
 * cache from stored keys when the proxy is registered with the facade, and each instance setter
 * updates the cache and the stored key together. The static properties find the registered proxy
 * through ApplicationFacade, read PlayerPrefs directly when it is missing, and call Save on write.
 * Sign-up, login, password-reset and reward requests go through DServerConnection, and each reply
 * is passed on as a notification. The read system messages and the beginner offer count live only
 * in PlayerPrefs as strings joined with '|'.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

using UnityEngine;

using JsonFx.Json;

using PrivetorLab.Core;

public class PlayerPrefsProxy : Proxy
{
	/// <summary>
	/// Keys under which each setting is stored in PlayerPrefs; changing a value here orphans data
	/// already saved under the old key on existing installs.
	/// </summary>
	public const string MUSIC = "music";
	public const string SFX = "sfx";
	public const string PRIVETOR_ID = "privetorId";
	public const string ACCESS_TOKEN = "accessToken";
	public const string NAID = "naid";
	public const string BIND = "privetorBind";
	public const string EMAIL = "email_username";
	public const string BEGINNER_OFFER_INFO = "beginner_offer_info";
	public const string SYSTEM_MSG_READ = "system_msg_read";
	public const string APP_LANG = "app_language";
	public const string SWITCH_APP_LANG = "switch_app_language";
	public const string FTE_STATUS = "fteComplete";
	public const string READ_CASTLE_STORY = "castleStoryRead";
	/// <summary>
	/// Name this proxy is registered under, used by the constructor and by every RetrieveProxy
	/// lookup in this class.
	/// </summary>
	public const string NAME = "PlayerPrefsProxy";
	public const string GAID = "GAID";
	public const string SHOW_NEW_INVENTORY_v35 = "showNewInventoryV35";
	public const string HAS_POPED_GOOGLE_LOGIN = "hasPopedGoogleLogin";
	public const string QUEST_MODE = "QuestMode";
	public const string QUEST_1_9_COMPLETED = "quest_1_9_completed";
	public const string IS_EQUIPMENT_MODE_ENTERED = "isEquipmentModeEntered";
	public const string IS_ARENA_MODULE_ENTERED = "isArenaModuleEntered";
	public const string IS_GUILD_MODULE_ENTERED = "isGuildModuleEntered";
	public const string PUSH_AP_RECOVERY = "push_ap_recovery";
	public const string PUSH_BP_RECOVERY = "push_bp_recovery";
	public const string PUSH_BT_RECOVERY = "push_bt_recovery";
	public const string PUSH_CE_START = "push_ce_start";
	public const string PUSH_CE_RUSH_END = "push_ce_rush_end";
	public const string PUSH_WB_START = "push_wb_start";
	public const string PUSH_BOSS_END = "push_boss_end";
	public const string PUSH_GVG_PREPARE = "push_gvg_prepare";
	public const string PUSH_GVG_START = "push_gvg_start";
	public const string PUSH_GVG_REWARD = "push_gvg_reward";
	public const string PUSH_ARENA_START = "push_arena_start";
	public const string PUSH_MONTHLY_CARD = "push_monthly_card";

	/// <summary>
	/// In-memory cache of the stored settings; it is created empty in the constructor and only
	/// holds stored values after LoadPlayerPrefs runs.
	/// </summary>
	private PlayerPrefsVO playerPrefsVO;
	private LoginVO loginVO;

	/// <summary>
	/// Instance fields rather than constants, yet used as PlayerPrefs keys in the same way as the
	/// constants above.
	/// </summary>
	public string EXCHANGEHOP_TIMESTEMP = "exchangeshopTimestemp";
	public string EXCHANGEHOP_UPDATE = "isExchangeshopUpdate";

	/// <summary>
	/// Maps a device system language code to the app's short language code; several inputs share
	/// one output, e.g. "zh-Hans" and "zh" both give "zs", and "tw" gives "zt".
	/// </summary>
	public static Dictionary<string, string> languageMapping = new Dictionary<string, string>()
	{
		{ "en", "en" },
		{ "fr", "fr" },
		{ "it", "it" },
		{ "de", "de" },
		{ "es", "es" },
		{ "ja", "ja" },
		{ "tr", "tr" },
		{ "ru", "ru" },
		{ "pt-PT", "pt" },
		{ "pt", "pt" },
		{ "zh-Hans", "zs" },
		{ "zh", "zs" },
		{ "zh-Hant", "zt" },
		{ "tw", "zt" },
		{ "ko", "ko" }
	};

	/// <summary>
	/// Remaps some app language codes to region-qualified tags; codes not listed here, such as
	/// "ja", are passed through unchanged by GetAppWeltevelLanguage.
	/// </summary>
	public static Dictionary<string, string> WeltevelLanguage = new Dictionary<string, string>()
	{
		{ "en", "en-us" },
		{ "zs", "zh-cn" },
		{ "zt", "zh-tw" },
		{ "fr", "fr-be" },
		{ "es", "es-419" }
	};

	/// <summary>
	/// Only the empty cache is created here; stored values are loaded later in OnRegister, so
	/// getters called before registration return the VO's own defaults.
	/// </summary>
	public PlayerPrefsProxy() : base(NAME)
	{
		playerPrefsVO = new PlayerPrefsVO();
	}

	/// <summary>
	/// Clears the bind flag in both the cache and storage, then empties the token, naid and id
	/// through their setters so each is written to PlayerPrefs too; Email is left as it is.
	/// </summary>
	public void unbindPrivetorId()
	{
		this.playerPrefsVO.isBindPrivetorId = false;
		PlayerPrefs.SetInt(PlayerPrefsProxy.BIND, 0);
		
		this.AccessToken = string.Empty;
		this.Naid = string.Empty;
		this.PrivetorId = string.Empty;
		
	}
	
	/// <summary>
	/// Registration with the facade is the point where the cache is filled from PlayerPrefs.
	/// </summary>
	public override void OnRegister ()
	{		
		LoadPlayerPrefs();
	}
	
	/// <summary>
	/// Bool settings are stored as 1 or 0; LoadPlayerPrefs reads this one as true only when the
	/// stored value equals 1.
	/// </summary>
	public bool Music
	{
    	get { return playerPrefsVO.music; }
    	set {  
			playerPrefsVO.music = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.MUSIC, value?1:0);			
		}
	}

	public bool HasPopedPlayGamesLogin
	{
    	get { return playerPrefsVO.hasPopedPlayGamesLogin; }
    	set {
			playerPrefsVO.hasPopedPlayGamesLogin = value;
			
			PlayerPrefs.SetInt(PlayerPrefsProxy.HAS_POPED_GOOGLE_LOGIN, value?1:0);
    	}
    }

	public bool ShowNewInventory
	{
		get { return playerPrefsVO.isShowNewInventory; }
		set{ 
			playerPrefsVO.isShowNewInventory = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.SHOW_NEW_INVENTORY_v35, value?1:0);
		}
	}

	public bool Sfx
	{
    	get { return playerPrefsVO.sfx; }
    	set {  
			playerPrefsVO.sfx = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.SFX, value?1:0);
		}
	}

	public string PrivetorId
	{
    	get { return playerPrefsVO.privetor_id; }
    	set {
			playerPrefsVO.privetor_id = value;
			PlayerPrefs.SetString(PlayerPrefsProxy.PRIVETOR_ID, value);
			}
    }
	 	
	public string Email
	{
    	get { return playerPrefsVO.email; }
    	set {
			playerPrefsVO.email = value;
			PlayerPrefs.SetString(PlayerPrefsProxy.EMAIL, value);
		}
    }
    
	public string Naid
	{
    	get { return playerPrefsVO.naid; }
    	set {
			playerPrefsVO.naid = value;
			PlayerPrefs.SetString(PlayerPrefsProxy.NAID, playerPrefsVO.naid);
			}
    }
    	
	
	public string AccessToken
	{
    	get { return playerPrefsVO.access_token; }
    	set {
			playerPrefsVO.access_token = value;	
			PlayerPrefs.SetString(PlayerPrefsProxy.ACCESS_TOKEN, playerPrefsVO.access_token);
		}
	}

	public string Lang
	{
    	get { return playerPrefsVO.lang; }
	    set{ 
			playerPrefsVO.lang = value;
			PlayerPrefs.SetString(PlayerPrefsProxy.APP_LANG, playerPrefsVO.lang);
		}    	 
	}
	
	public bool switchAppLang
	{
		get { return playerPrefsVO.switchAppLang; }
    	set {  
			playerPrefsVO.switchAppLang = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.SWITCH_APP_LANG, playerPrefsVO.switchAppLang ? 1 : 0);
		}
	}

    /// <summary>
    /// Falls back to PlayerPrefs while the cached value is null; LoadPlayerPrefs does not load this
    /// field, so until the setter runs each read goes to storage.
    /// </summary>
    public string GAId
    {
    	get { 
			if(playerPrefsVO.gaid != null)
				return playerPrefsVO.gaid;
			else
				return PlayerPrefs.GetString(GAID);
    		}
    	set {
			playerPrefsVO.gaid = value;
			PlayerPrefs.SetString(GAID, value);
			}
    }

	public int ExchangeshopTimestemp
	{
		get{ return playerPrefsVO.exchangeshopTimestemp;}
		set{ 
			playerPrefsVO.exchangeshopTimestemp = value;
			PlayerPrefs.SetInt(EXCHANGEHOP_TIMESTEMP,value);
		}
	}
	
    public bool IsExchangeshopUpdate
    {
    	get { return playerPrefsVO.isExchangeshopUpdate;}
    	set{ 
			playerPrefsVO.isExchangeshopUpdate = value;
			PlayerPrefs.SetInt(EXCHANGEHOP_UPDATE, value?1:0);
		}
    }

	/// <summary>
	/// Read-only; it changes only through saveLoginInfo, unbindPrivetorId and clearNaids, which
	/// also write the BIND key.
	/// </summary>
	public bool isBindPrivetorId
	{
		get { return playerPrefsVO.isBindPrivetorId; }
	}
	
	public bool useNaidLogin()
	{
		return playerPrefsVO.useNaidLogin();
	}
	
	/// <summary>
	/// Stored as "dayOfYear|count", so the count resets on a new day without any cleanup step.
	/// </summary>
	public int beginnerOfferTodayCount
	{
		get
		{
			// With no stored value the default is built from today, so the day check passes and
			// the result is 0.
			string today = DateTime.Now.DayOfYear.ToString ();
			string defaultValue = today + "|0";
			string str = PlayerPrefs.GetString (BEGINNER_OFFER_INFO, defaultValue);
			string[] strArray = str.Split (new char[] { '|' });
			// Example: stored "41|3" read on day 42 gives 0, while the same string read on day 41
			// gives 3.
			if (strArray [0] != today) {
				return 0;
			}
			return int.Parse (strArray [1]);
		}
		// Each write stamps the current day, so setting 5 on day 42 stores "42|5" and replaces any
		// earlier day's entry.
		set {
			string today = DateTime.Now.DayOfYear.ToString ();
			string str = today + "|" + value.ToString ();
			PlayerPrefs.SetString (BEGINNER_OFFER_INFO, str);
		}
	}
	
	public bool PushAPRecovery
	{
		get { return playerPrefsVO.pushAPRecovery;}
		set{
			playerPrefsVO.pushAPRecovery = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_AP_RECOVERY, value ? 1 : 0);
		}
	}
	
	public bool PushBPRecovery
	{
		get { return playerPrefsVO.pushBPRecovery;}
		set{
			playerPrefsVO.pushBPRecovery = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_BP_RECOVERY, value ? 1 : 0);
		}
	}
	
	public bool PushBTRecovery
	{
		get { return playerPrefsVO.pushBTRecovery;}
		set{
			playerPrefsVO.pushBTRecovery = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_BT_RECOVERY, value ? 1 : 0);
		}
	}
	
	public bool PushCEStart
	{
		get { return playerPrefsVO.pushCEStart;}
		set{ 
			playerPrefsVO.pushCEStart = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_CE_START, value ? 1 : 0);}
	}
	
	public bool PushCERushEnd
	{
		get { return playerPrefsVO.pushCERushEnd;}
		set{
			playerPrefsVO.pushCERushEnd = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_CE_RUSH_END,  value ? 1 : 0);
		}
	}
	
	public bool PushWBStart
	{
		get { return playerPrefsVO.pushWBStart;}
		set{ 
			playerPrefsVO.pushWBStart = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_WB_START, value ? 1 : 0);}
	}
	
	public bool PushBossEnd
	{
		get { return playerPrefsVO.pushBossEnd;}
		set{ 
			playerPrefsVO.pushBossEnd = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_BOSS_END, value ? 1 : 0);}
	}

	public bool PushGVGPrepare
	{
		get { return playerPrefsVO.pushGVGPrepare;}
		set{ 
			playerPrefsVO.pushGVGPrepare = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_GVG_PREPARE, value? 1:0);}
	}

	public bool PushGVGStart
	{
		get { return playerPrefsVO.pushGVGStart;}
		set{ 
			playerPrefsVO.pushGVGStart = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_GVG_START, value? 1:0);}
	}

	public bool PushGVGReward
	{
		get { return playerPrefsVO.pushGVGReward;}
		set{ 
			playerPrefsVO.pushGVGReward = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_GVG_REWARD, value? 1:0);}
	}

	public bool PushArenaStart
	{
		get { return playerPrefsVO.pushArenaStart;}
		set{ 
			playerPrefsVO.pushArenaStart = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_ARENA_START, value? 1:0);}
	}

	public bool PushMonthlyCard
	{
		get { return playerPrefsVO.pushMonthlyCard;}
		set{ 
			playerPrefsVO.pushMonthlyCard = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.PUSH_MONTHLY_CARD, value? 1:0);}
	}

	/// <summary>
	/// Read message ids are kept as one '|'-joined string; the match is on whole tokens, so id "1"
	/// does not match a stored "12".
	/// </summary>
	public bool SystemMsgReadStatus(string id)
	{
		string readMsgID = PlayerPrefs.GetString(PlayerPrefsProxy.SYSTEM_MSG_READ, string.Empty);
		if (string.IsNullOrEmpty(readMsgID))
		{
			return false;
		}
		else
		{
			// Splitting and comparing as strings means ids must be given in the same text form
			// they were saved in.
			string[] strArr = readMsgID.Split('|');
			foreach (string item in strArr)
			{
				if (item == id)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Adds an id to the stored read list; when update is given, stored ids missing from update.msg
	/// are dropped first, which keeps the list to messages that still exist.
	/// </summary>
	public void SystemMsgAddReaded(string id, SystemMessageListVO update = null)
	{
		string readMsgID = PlayerPrefs.GetString(PlayerPrefsProxy.SYSTEM_MSG_READ, string.Empty);
		// With nothing stored yet the list becomes just this id, and update is not consulted.
		if (string.IsNullOrEmpty(readMsgID))
		{
			readMsgID = id;
		}
		else
		{
			string[] strArr = readMsgID.Split('|');
			List<string> reslut = new List<string>();
			// Example: stored "3|5|8", update holding ids 5, 8 and 9, adding 9 gives "5|8|9".
			if (update != null)
			{
				foreach (string item in strArr)
				{
					foreach (SystemMessageVO vo in update.msg)
					{
						if (vo.id.ToString() == item)
						{
							reslut.Add(item);
							break;
						}
					}
				}
			}
			else
			{
				reslut.AddRange(strArr);
			}

			// Prevents duplicates, so adding an id that is already stored leaves the string
			// unchanged apart from any pruning.
			if (!reslut.Exists(x => x == id))
				reslut.Add(id);
			readMsgID = string.Join("|", reslut.ToArray());
		}

		PlayerPrefs.SetString(PlayerPrefsProxy.SYSTEM_MSG_READ, readMsgID);
	}

	/// <summary>
	/// Refills the whole cache from PlayerPrefs; it runs on registration and again from clearNaids,
	/// overwriting any cached values that were never stored.
	/// </summary>
	public void LoadPlayerPrefs()
	{
		// Music and sound default to on when the key has never been written.
		playerPrefsVO.music = (PlayerPrefs.GetInt( PlayerPrefsProxy.MUSIC, 1 )==1)?true:false;
		playerPrefsVO.sfx = (PlayerPrefs.GetInt( PlayerPrefsProxy.SFX , 1 )==1)?true:false;
		
		playerPrefsVO.access_token = PlayerPrefs.GetString( PlayerPrefsProxy.ACCESS_TOKEN ,  string.Empty);
		playerPrefsVO.privetor_id = PlayerPrefs.GetString( PlayerPrefsProxy.PRIVETOR_ID , string.Empty );
		playerPrefsVO.naid = PlayerPrefs.GetString( PlayerPrefsProxy.NAID , string.Empty );
		
		playerPrefsVO.email = PlayerPrefs.GetString( PlayerPrefsProxy.EMAIL , string.Empty );
		
		playerPrefsVO.switchAppLang = (PlayerPrefs.GetInt(PlayerPrefsProxy.SWITCH_APP_LANG, 0) == 1) ? true : false;
		// GetAppLanguage can write APP_LANG itself, so loading settings on a first run also stores
		// the language detected from the device.
		playerPrefsVO.lang = GetAppLanguage();
		
		playerPrefsVO.FTEStatus = PlayerPrefs.GetInt(PlayerPrefsProxy.FTE_STATUS, 0);
		playerPrefsVO.isBindPrivetorId = (PlayerPrefs.GetInt( PlayerPrefsProxy.BIND, 0 ) == 1);
		playerPrefsVO.isReadCastleStory = (PlayerPrefs.GetInt(PlayerPrefsProxy.READ_CASTLE_STORY, 0) == 1);
		playerPrefsVO.isShowNewInventory = PlayerPrefs.GetInt(PlayerPrefsProxy.SHOW_NEW_INVENTORY_v35, 0) == 1 ? true : false;
		playerPrefsVO.hasPopedPlayGamesLogin = PlayerPrefs.GetInt(PlayerPrefsProxy.HAS_POPED_GOOGLE_LOGIN, 0) == 1 ? true : false;
		// These two keys are read without a default, so an unstored timestamp gives 0 and an
		// unstored update flag gives false.
		playerPrefsVO.exchangeshopTimestemp = PlayerPrefs.GetInt(EXCHANGEHOP_TIMESTEMP);
		playerPrefsVO.isExchangeshopUpdate = PlayerPrefs.GetInt(EXCHANGEHOP_UPDATE) == 1 ? true : false;
		// Stored as an int and cast to the enum, defaulting to 1 here when nothing is saved.
		playerPrefsVO.mQuestMode = (QuestMode)PlayerPrefs.GetInt(QUEST_MODE, 1);
		playerPrefsVO.isEquipmentModeEntered = PlayerPrefs.GetInt(IS_EQUIPMENT_MODE_ENTERED, 0) == 0 ? false : true;
		playerPrefsVO.isArenaModuleEntered = PlayerPrefs.GetInt(IS_ARENA_MODULE_ENTERED, 0) == 0 ? false : true;
		playerPrefsVO.isGuildModuleEntered = PlayerPrefs.GetInt(IS_GUILD_MODULE_ENTERED, 0) == 0 ? false : true;

		// Push toggles default to on, except the GVG prepare and monthly card toggles, which
		// default to off.
		playerPrefsVO.pushAPRecovery = PlayerPrefs.GetInt(PUSH_AP_RECOVERY, 1) == 1 ? true : false;
		playerPrefsVO.pushBPRecovery = PlayerPrefs.GetInt(PUSH_BP_RECOVERY, 1) == 1 ? true : false;
		playerPrefsVO.pushBTRecovery = PlayerPrefs.GetInt(PUSH_BT_RECOVERY, 1) == 1 ? true : false;
		playerPrefsVO.pushCEStart = PlayerPrefs.GetInt(PUSH_CE_START, 1) == 1 ? true : false;
		playerPrefsVO.pushCERushEnd = PlayerPrefs.GetInt(PUSH_CE_RUSH_END, 1) == 1 ? true : false;
		playerPrefsVO.pushWBStart = PlayerPrefs.GetInt(PUSH_WB_START, 1) == 1 ? true : false;
		playerPrefsVO.pushBossEnd = PlayerPrefs.GetInt(PUSH_BOSS_END, 1) == 1 ? true : false;
		playerPrefsVO.pushGVGPrepare = PlayerPrefs.GetInt(PUSH_GVG_PREPARE, 0) == 1 ? true : false;
		playerPrefsVO.pushGVGStart = PlayerPrefs.GetInt(PUSH_GVG_START, 1) == 1 ? true : false;
		playerPrefsVO.pushGVGReward = PlayerPrefs.GetInt(PUSH_GVG_REWARD, 1) == 1 ? true : false;
		playerPrefsVO.pushArenaStart = PlayerPrefs.GetInt(PUSH_ARENA_START, 1) == 1 ? true : false;
		playerPrefsVO.pushMonthlyCard = PlayerPrefs.GetInt(PUSH_MONTHLY_CARD, 0) == 1 ? true : false;
	}

	/// <summary>
	/// Takes the device language from KPlatform and maps it through languageMapping; an empty value
	/// resolves to "en", and e.g. "zh-Hant" gives "zt".
	/// </summary>
	public static string GetSystemLanuage()
	{
		string language = KPlatform.getDeviceInfo().systemLanguage;
		if (string.IsNullOrEmpty(language))
		{
			return languageMapping["en"];
		}
		if (languageMapping.ContainsKey(language))
		{
			return languageMapping[language];
		}
		else
		{
			//默认返回的语言
			return languageMapping["en"];
		}
	}
	/// <summary>
	/// The first call stores the detected device language, so later calls return that stored choice
	/// even if the device language changes.
	/// </summary>
	public static string GetAppLanguage()
	{
		string language = PlayerPrefs.GetString(PlayerPrefsProxy.APP_LANG, string.Empty);
		if (string.IsNullOrEmpty(language))
		{
			language = GetSystemLanuage();
			PlayerPrefs.SetString(PlayerPrefsProxy.APP_LANG, language);
		}
		return language;
	}
	/// <summary>
	/// Example: stored "zs" gives "zh-cn", and stored "it" gives "it" because it has no entry in
	/// WeltevelLanguage.
	/// </summary>
	public static string GetAppWeltevelLanguage()
	{
		string language = GetAppLanguage();
		if (WeltevelLanguage.ContainsKey(language))
		{
			return WeltevelLanguage[language];
		}
		return language;
	}
	//Agree TOS
	const string AGREETOS = "AGREETOS";
	/// <summary>
	/// Static and uncached: reads come straight from PlayerPrefs (0 when unset), and writes are
	/// flushed with Save at once.
	/// </summary>
	public static int AgreeTOS
	{
		get { return PlayerPrefs.GetInt(PlayerPrefsProxy.AGREETOS);}
		set {
			PlayerPrefs.SetInt(PlayerPrefsProxy.AGREETOS, value);
			PlayerPrefs.Save();
		}
	}
    
	/// <summary>
	/// Writes empty login values and an unbound flag straight to PlayerPrefs, then reloads the
	/// whole cache so it matches storage; the stored email is not cleared.
	/// </summary>
	public void clearNaids()
	{
		PlayerPrefs.SetString( PlayerPrefsProxy.NAID , string.Empty );
		PlayerPrefs.SetString( PlayerPrefsProxy.ACCESS_TOKEN ,  string.Empty);
		PlayerPrefs.SetString( PlayerPrefsProxy.PRIVETOR_ID, string.Empty );
		PlayerPrefs.SetInt( PlayerPrefsProxy.BIND, 0 );
		LoadPlayerPrefs();
	}
	
	
	
	//sign up with privetorId
	public void SignUp_Privetor( string userName , string passWord )
	{
		// The same parameters go to one of two endpoints depending on
		// ApplicationProxy.GAME_SERVICE_POST; the typed user name is captured for the callback so
		// it can be saved as the email.
		Dictionary<string, string> qParams = new Dictionary<string, string>();
		qParams.Add( "action" , "UserService.signupPrivetor");
		qParams.Add( "email" , userName );
		qParams.Add( "password" , passWord );
			
		if (ApplicationProxy.GAME_SERVICE_POST)
			
		{
			DServerConnection.instance.Post<LoginVO>("api/user/signupkabam.php", qParams,
			         delegate(LoginVO vo) {SignUpCallback(vo, userName);});
		}
		else
		{
			DServerConnection.instance.Post<LoginVO>("gateway.php", qParams,
			         delegate(LoginVO vo) {SignUpCallback(vo, userName);});
		}
	}
	
	/// <summary>
	/// The notification argument lets callers choose which notification the reply is sent under;
	/// when it is null, LoginCallback uses the default login notification.
	/// </summary>
	public void Login_Privetor( string userName , string passWord , string notification = null )
	{
		Dictionary<string, string> qParams = new Dictionary<string, string>();
		qParams.Add( "action" , "UserService.loginPrivetor");
		
		qParams.Add( "email" , userName );
		qParams.Add( "password" , passWord );
		
		// The naid is sent only when the VO's useNaidLogin says so.
		PlayerPrefsProxy m_PlayerPrefsProxy = Facade.RetrieveProxy (PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
		if(m_PlayerPrefsProxy.useNaidLogin())
			qParams.Add( PlayerPrefsProxy.NAID , m_PlayerPrefsProxy.Naid );
		
		// Device info is stamped with the game version before being serialized to JSON as the
		// mobileInfo parameter.
		DeviceInfo info = KPlatform.getDeviceInfo();
		info.gameVersion=ApplicationVO.gameVersion;
		string mobileInfo = JsonFx.Json.JsonWriter.Serialize(info);
		qParams.Add("mobileInfo",mobileInfo);
				
		DServerConnection.instance.Post<LoginVO>("gateway.php", qParams,
		         delegate(LoginVO vo) {LoginCallback(vo, userName, notification);});
	}

	/// <summary>
	/// The notification is sent on success and on failure alike with the same name, so listeners
	/// must check vo.success; login data is stored only on success.
	/// </summary>
	private void SignUpCallback(LoginVO vo, string email) {
		if(vo.success)
		{
			saveLoginInfo(vo,email);
			SendNotification ("Setting_PrivetorID_SignUp_Complete" , vo );
		}
		else
		{
			SendNotification ("Setting_PrivetorID_SignUp_Complete" , vo );
		}
	}

	/// <summary>
	/// Stores the login only on success but notifies in both cases, using the caller's notification
	/// name when one was given.
	/// </summary>
	private void LoginCallback(LoginVO vo, string email, string notification = null) {
		if (notification == null) notification = "Setting_PrivetorID_Login_Complete";

		if(vo.success)
		{
			saveLoginInfo(vo,email);
			SendNotification (notification , vo );
		}
		else
		{
			SendNotification (notification , vo );
		}
	}

	/// <summary>
	/// Uses the property setters so each value lands in both the cache and PlayerPrefs; the bind
	/// flag is set directly because isBindPrivetorId has no setter.
	/// </summary>
	private void saveLoginInfo(LoginVO vo, string email)
	{
		PrivetorId = vo.privetor_id;
		Email = email;
		Naid = vo.naid;
		AccessToken = vo.access_token;
		playerPrefsVO.isBindPrivetorId = true;
		PlayerPrefs.SetInt( PlayerPrefsProxy.BIND, 1 );
	}
	
	/// <summary>
	/// The reply is not inspected here; OnResetPwd passes it on unchanged as a notification.
	/// </summary>
	public void ResetPwd( string email )
	{
		Dictionary<string, string> qParams = new Dictionary<string, string>();
		qParams.Add( "action" , "UserService.resetAccountPassword");
		qParams.Add( "email" , email );
		
		DServerConnection.instance.Post<ResetPwdVO>("gateway.php", qParams,
		         delegate(ResetPwdVO vo) {
					OnResetPwd(vo);
		});

		
	}
	
	void OnResetPwd(ResetPwdVO vo)
	{
		SendNotification ("module_reset_pwd_rep",vo);
	}

	/// <summary>
	/// 0 not finish
	/// 1 finish
	/// </summary>
	/// <value>The FTE status.</value>
	public int FTEStatus
	{
    	// Stored as a plain int; IsFteComplete treats only the value 1 as complete.
    	get { return playerPrefsVO.FTEStatus; }
    	set {
			playerPrefsVO.FTEStatus = value;
			PlayerPrefs.SetInt(PlayerPrefsProxy.FTE_STATUS, playerPrefsVO.FTEStatus);
    	}
    }

	public bool CastleStoryRead
	{
		get{ return playerPrefsVO.isReadCastleStory;}
		set{
			playerPrefsVO.isReadCastleStory = value;
			PlayerPrefs.SetInt(READ_CASTLE_STORY, playerPrefsVO.isReadCastleStory ? 1 : 0);
		}
	}
	
	
	/// <summary>
	/// Requests the sign-up reward and passes the reply, as it arrives, in the
	/// module_setting_signUp notification.
	/// </summary>
	public void GetSignUp_PrivetorId_Rewards()
	{
		Dictionary<string, string> qParams = new Dictionary<string, string>();
		qParams.Add( "action" , "GameService.getSignupPrivetorRewards");

		DServerConnection.instance.Post<SignUpPrivetorReward>("gateway.php", qParams,
		         delegate(SignUpPrivetorReward e) 
		{SendNotification ("module_setting_signUp",e);});
	}

	public static QuestMode crtQuestMode
	{
		get
		{
			// While feature 106 is off the mode reads as Normal whatever is stored.
			if(!ApplicationVO.IsFeatureOn(106)) return QuestMode.EQM_Normal;

			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
			if(playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				return playerPrefsProxy.playerPrefsVO.mQuestMode;

			// Used only when the proxy is not registered; the stored int is read with a default of
			// 0 here.
			return (QuestMode)PlayerPrefs.GetInt(QUEST_MODE, 0);
		}

		set
		{
			// Updates the cached mode when the proxy exists, then stores and flushes, so the value
			// survives even when no proxy is registered.
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(PlayerPrefsProxy.NAME) as PlayerPrefsProxy;
			if(playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				playerPrefsProxy.playerPrefsVO.mQuestMode = value;

			PlayerPrefs.SetInt(QUEST_MODE, (int)value);
			PlayerPrefs.Save();
		}
	}

	public static bool IsNightmareQuest
	{
		get
		{
			return crtQuestMode == QuestMode.EQM_Nightmare;
		}
	}

	/// <summary>
	/// The Entered flags follow the same pattern: prefer the registered proxy's cache, otherwise
	/// read storage, where any nonzero value counts as true.
	/// </summary>
	public static bool IsEquipmentModeEntered
	{
		get
		{
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(NAME) as PlayerPrefsProxy;
			if (playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				return playerPrefsProxy.playerPrefsVO.isEquipmentModeEntered;
			return PlayerPrefs.GetInt(IS_EQUIPMENT_MODE_ENTERED, 0) == 0 ? false : true;
		}

		set
		{
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(NAME) as PlayerPrefsProxy;
			if (playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				playerPrefsProxy.playerPrefsVO.isEquipmentModeEntered = value;
			PlayerPrefs.SetInt(IS_EQUIPMENT_MODE_ENTERED, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static bool IsArenaModuleEntered
	{
		get
		{
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(NAME) as PlayerPrefsProxy;
			if (playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				return playerPrefsProxy.playerPrefsVO.isArenaModuleEntered;
			return PlayerPrefs.GetInt(IS_ARENA_MODULE_ENTERED, 0) == 0 ? false : true;
		}

		set
		{
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(NAME) as PlayerPrefsProxy;
			if (playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				playerPrefsProxy.playerPrefsVO.isArenaModuleEntered = value;
			PlayerPrefs.SetInt(IS_ARENA_MODULE_ENTERED, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static bool IsGuildModuleEntered
	{
		get
		{
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(NAME) as PlayerPrefsProxy;
			if (playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				return playerPrefsProxy.playerPrefsVO.isGuildModuleEntered;
			return PlayerPrefs.GetInt(IS_GUILD_MODULE_ENTERED, 0) == 0 ? false : true;
		}

		set
		{
			PlayerPrefsProxy playerPrefsProxy = ApplicationFacade.Instance.RetrieveProxy(NAME) as PlayerPrefsProxy;
			if (playerPrefsProxy != null && playerPrefsProxy.playerPrefsVO != null)
				playerPrefsProxy.playerPrefsVO.isGuildModuleEntered = value;
			PlayerPrefs.SetInt(IS_GUILD_MODULE_ENTERED, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Kept only in PlayerPrefs; the stored value 2 is final, as the setter refuses to overwrite
	/// it.
	/// </summary>
	public static int QuestModeSelectState
	{
		get
		{
			return PlayerPrefs.GetInt(QUEST_1_9_COMPLETED, 0);
		}

		set
		{
			// Example: with 2 stored, setting 1 leaves 2 in place; with 0 or 1 stored, any new
			// value is written and saved.
			if (PlayerPrefs.GetInt(QUEST_1_9_COMPLETED, 0) == 2)
			{
				return;
			}
			PlayerPrefs.SetInt(QUEST_1_9_COMPLETED, value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Returns false when the cache is null or the status holds anything other than 1.
	/// </summary>
	public bool IsFteComplete()
	{
		if(this.playerPrefsVO != null && playerPrefsVO.FTEStatus == 1)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Shows a confirmation dialog and registers ClearGdsAndStr as its OK handler, so the keys are
	/// deleted only through that handler.
	/// </summary>
	public void ClearGdsAndStrWrap()
	{
		ConfirmationExtension.ShowConfimView (ConfirmationExtension.SetOkClickHandler(ConfirmationExtension.GetConfirmationVO("setting.reset.description", null, 3), ClearGdsAndStr));
	}

	/// <summary>
	/// Deletes the two stored keys, then asks for a game restart, passing a localized tip string
	/// with the notification.
	/// </summary>
	void ClearGdsAndStr()
	{
		PlayerPrefs.DeleteKey("GDS");
		PlayerPrefs.DeleteKey("STR");

		SendNotification("restart_game", DataStr.getLocalString("setting.tip.saveLanguage"));
	}
}
