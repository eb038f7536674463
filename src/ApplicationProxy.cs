/*
 * Drives the client's startup conversation with the game server and keeps the results in static
 * ApplicationVO fields and local cache files. Startup runs as a chain of posted requests whose
 * handlers start the next step: initServer loads cached strings, getURL may redirect the server
 * addresses and then asks for server time, signIn stores the account, and getGDSAndString
 * downloads or reloads game data and strings. The TOS and migration checks then decide whether
 * PRE_GDS_STRING_OK is sent. The static game clock, the signed-in UserVO and the preloaded string
 * table are shared across these steps. Later calls cover seed refresh, login rewards, realm lists
 * and switches, world transfers, analytics posts and a scan for uncached downloadable resources.
 */
using PureMVC.Patterns;
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PrivetorLab.Core;
using PrivetorLab.GATA;
using PrivetorLab.ADS;
using PrivetorLab.Util;
using PrivetorLab.Encrypt;
using PrivetorLab.Adx;
using PrideRo;

public class ApplicationProxy : Proxy {

    public const string NAME = "ApplicationProxy";

    /// <summary>
    /// These are the versions sent when there is no usable cache. getGDSAndString and
    /// upgrade_completedHandler fall back to them when a cache file is missing or a reply brings no
    /// content.
    /// </summary>
    public const string DEF_STR_VER = "0.0.0";
    public const string DEF_GDS_VER = "0.0.0";

    private String _strVer;
    private String _gdsVer;
    /// <summary>
    /// Holds the string table that initServer reads from the cache file. upgrade_completedHandler
    /// uses it as the fallback when the server sends no string content. It is set to null when
    /// sign-in reports a world other than the stored one.
    /// </summary>
    private Dictionary<string, object> preLocalDic;    

    /// <summary>
    /// Holds the reply from the last successful sign-in. The TOS and migration checks, their
    /// callbacks and preLoadEnd all read it, so they depend on signIn_complteHandler having run
    /// first.
    /// </summary>
    protected UserVO signUserVO;

    /// <summary>
    /// Chooses between the dedicated api endpoints and the shared gateway.php for requests that
    /// have both forms. It is static, so the choice applies to every instance.
    /// </summary>
    public static bool GAME_SERVICE_POST = true;

    /// <summary>
    /// Becomes true once a login-status reply carries rewards; after that getLoginStatus sends
    /// nothing more.
    /// </summary>
    bool flag_loginstatus = false;

    /// <summary>
    /// Both version properties write through to ApplicationVO. Every assignment, including a
    /// fallback to the defaults, is therefore visible there at once.
    /// </summary>
    public string strVer
    {
        get { return _strVer; }
        set
        {
            _strVer = value;
            ApplicationVO.stringVersion = _strVer;
        }
    }

    public string gdsVer
    {
        get { return _gdsVer; }
        set { 
            _gdsVer = value;
            ApplicationVO.gdsVersion = _gdsVer;
        }
    }

    /// <summary>
    /// Server time as sent by the server, shared by all instances. getTime and updateSeed replies
    /// replace it, and each onSecondTick call raises it by one.
    /// </summary>
    protected static long _gameTime = 0;

    /// <summary>
    /// Push setup runs once each time the proxy is constructed.
    /// </summary>
    public ApplicationProxy() : base(NAME) {
        PrivetorLab.KPush.PushMgr.init();
    }

    /// <summary>
    /// First startup step. It points both server addresses and the binary connection at the given
    /// root and restores the world ID that signIn_complteHandler saved (empty if none). It also
    /// loads cached strings, so text is available before any reply arrives.
    /// </summary>
    public void initServer(String server)
    {
        ApplicationVO.rootServer = server;
        ApplicationVO.apiServer = ApplicationVO.rootServer;
        DServerBinaryConnection.instance.apiServer = server;
        ApplicationVO.world = PlayerPrefs.GetString("worldID", String.Empty);
        preInitLocalStr();
    }

    /// <summary>
    /// Asks the gateway for the server, app and CDN addresses. The reply goes to
    /// url_completedHandler, which continues with getServerTime.
    /// </summary>
    public void getURL()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GameService.getUrl");
        param.Add("gameVersion", ApplicationVO.gameVersion);
        param.Add("mobileId", ApplicationVO.mobileId);

        DServerConnection.instance.Post<URLVO>("gateway.php", param, url_completedHandler);
    }

    /// <summary>
    /// Undoes escaped slashes in addresses from the server; for example, a\/b becomes a/b. A null
    /// input returns null, and callers store that null as it is.
    /// </summary>
    protected string getURL(string _url)
    {
        if (_url != null)
        {
            return _url.Replace("\\/", "/");
        }

        return null;
    }

    /// <summary>
    /// On success, the server address changes only when the reply holds a non-empty serverUrl and
    /// redirection is not forbidden. appUrl and cdnUrl, by contrast, are always overwritten, with
    /// null if absent. The binary connection is re-pointed because it keeps its own apiServer.
    /// Whether or not the request succeeded, the chain continues with getServerTime(false).
    /// </summary>
    protected void url_completedHandler(URLVO uvo)
    {
        if (uvo.success)
        {
            if (uvo.serverUrl != null && uvo.serverUrl.Length > 0 && !ApplicationVO.ForbidServerURLRedirection)
            {
                ApplicationVO.rootServer = getURL(uvo.serverUrl);
                ApplicationVO.apiServer = ApplicationVO.rootServer;
            }
            ApplicationVO.appUrl = getURL(uvo.appUrl);
            ApplicationVO.cdnUrl = getURL(uvo.cdnUrl);
            DServerBinaryConnection.instance.apiServer = ApplicationVO.apiServer;
            SendNotification("load_percent", 60);
        }
        getServerTime(false);
    }

    public void getServerTime(bool ignoreRetry=true)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GameService.getTime");
        param.Add("gameVersion", ApplicationVO.gameVersion);
        param.Add("mobileId", ApplicationVO.mobileId);
        // bool.ToString sends the text True or False. The default call sends True, while the
        // startup chain sends False.
        param.Add("ignoreRetry", ignoreRetry.ToString());

        DServerConnection.instance.Post<TimeVO>("gateway.php", param, stime_complteHandler);
    }

    /// <summary>
    /// On success, stores the server clock and hands the seed to KBEncrypt. Unlike
    /// url_completedHandler, it replaces the CDN address only with a non-empty value. The hotfix
    /// config notification is sent even when the request fails.
    /// </summary>
    protected void stime_complteHandler(TimeVO vo)
    {
        if (vo.success)
        {
            _gameTime = vo.time;
            string cdnUrl = getURL(vo.cdnUrl);
            if (!string.IsNullOrEmpty(cdnUrl))
            {
                ApplicationVO.cdnUrl = cdnUrl;
            }

            KBEncrypt.setSeed(0,vo.seed);
        }
        SendNotification("hotfix_download_config");
    }

    /// <summary>
    /// Shows the terms view only while the loading screen is up and the sign-in reply asks for it.
    /// Returning true makes upgrade_completedHandler hold back PRE_GDS_STRING_OK.
    /// </summary>
    bool NeedShowTOS()
    {
        if (null != signUserVO && signUserVO.showTOS && LoadingScene.IsInLoadingScreen)
        {
            MainContainer._instance.ShowToSView();
            return true;
        }
        return false;
    }

    /// <summary>
    /// A positive target world during loading opens the migration dialog. Otherwise, a positive
    /// toSelectWorld fetches the realm list and opens the selection panel, and this branch does not
    /// require the loading screen. Either way the method returns true, so PRE_GDS_STRING_OK is not
    /// sent by upgrade_completedHandler.
    /// </summary>
    bool NeedShowServerMigration()
    {
        bool result = false;
        if (null != signUserVO && null != signUserVO.track)
        {
            if (signUserVO.track.tarWorldId > 0 && LoadingScene.IsInLoadingScreen)
            {
                result = true;
                MainContainer._instance.ShowServerMigration(signUserVO.track.tarWorldId, ServerMigrationCallback);
            }
            else if (signUserVO.track.toSelectWorld > 0)
            {
                result = true;
                getOnlineServers(GetServerListHanlder);
            }
        }
        return result;
    }
    /// <summary>
    /// Instantiates the realm selection prefab under the root panel and fills it with the fetched
    /// realms. The panel is moved 400 units toward negative z from its prefab position.
    /// </summary>
    void GetServerListHanlder(RealmsInfosVO _vo)
    {
        GameObject realmSelectionPanel = NGUITools.AddChild(MainContainer._instance.RootPanel.gameObject, Resources.Load("Prefabs/Migration/RealmSelection") as GameObject);
        RealmSelectionManager realmSelectionManager = realmSelectionPanel.GetComponent<RealmSelectionManager>();

        realmSelectionManager.transform.localPosition += new Vector3(0, 0, -400);

        realmSelectionManager.SetContent(_vo);

    }
    /// <summary>
    /// If accepted, clears the inbox cache for the target world and user, then requests the data
    /// transfer, whose reply restarts the game. If declined, resumes normal startup by sending
    /// PRE_GDS_STRING_OK.
    /// </summary>
    void ServerMigrationCallback(bool yes)
    {
        if (yes)
        {
            InboxProxy inbox = Facade.RetrieveProxy("InboxProxy") as InboxProxy;
            if (inbox != null)
            {
                inbox.ClearCache(signUserVO.track.tarWorldId.ToString(), signUserVO.uid.ToString());
            }
            TransToNewWorld();
        }
        else
        {
            ApplicationFacade.Instance.SendNotification("PRE_GDS_STRING_OK");
        }
    }

    /// <summary>
    /// upgrade_completedHandler checks this before the optional migration. A forced move with at
    /// least one candidate player therefore wins when both kinds of data are set.
    /// </summary>
    bool NeedShowForceServerMigration()
    {
        if (signUserVO != null && signUserVO.track != null && signUserVO.track.selectPlayers != null &&
            signUserVO.track.selectPlayers.Length > 0 && signUserVO.track.tarWorldId > 0 && LoadingScene.IsInLoadingScreen)
        {
            MainContainer._instance.ShowForceServerMigration(signUserVO.track.tarWorldId, ForceServerMigrationCallback);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Runs the same steps whatever the dialog answer. With several candidate players, it hides the
    /// loading screen and sends the track to the migration module. With exactly one, it requests
    /// that player's world directly; for example, one entry with world 4 posts selectWorld=4.
    /// </summary>
    void ForceServerMigrationCallback(bool yes)
    {
        InboxProxy inbox = Facade.RetrieveProxy("InboxProxy") as InboxProxy;
        if (inbox != null)
        {
            inbox.ClearCache(signUserVO.track.tarWorldId.ToString(), signUserVO.uid.ToString());
        }

        if (signUserVO.track.selectPlayers.Length > 1)
        {
            MainContainer.ignoreConnecting = false;
            LoadingScene.SetActive(false);
            SendNotification("module_server_migration", signUserVO.track);
        }
        else if (signUserVO.track.selectPlayers.Length > 0)
        {
            ForceTransToNewWorld(signUserVO.track.selectPlayers[0].world);
        }
    }

    /// <summary>
    /// Identifies the device by mobileId unless manual NAID input is enabled. A stored NAID login
    /// then overrides naid and access_token through the indexer, which adds or replaces without the
    /// duplicate-key exception Add would throw. In the mobileId case, both identifiers can be sent.
    /// </summary>
    public void signIn() {        
        Dictionary<string, string> param = new Dictionary<string, string>();
        PlayerPrefsProxy playerPrefProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        
        if (PlayerPrefs.GetInt("input_naid_enable") == 1)
        {
            param.Add("naid", ApplicationVO.input_naid);
            param.Add("access_token", ApplicationVO.input_access_naid);
        }
        else
        {
            param.Add("mobileId", ApplicationVO.mobileId);
        }
        if (playerPrefProxy.useNaidLogin())
        {
            param["naid"] = playerPrefProxy.Naid;
            param["access_token"] = playerPrefProxy.AccessToken;
        }

        param.Add("gameVersion", ApplicationVO.gameVersion);
        param.Add("action", "UserService.signin");
		param.Add("lang",PlayerPrefsProxy.GetSystemLanuage());
        param.Add("googleplayAdvertisingId", PrivetorLab.Sys.KSysMgr.getInstance().GetGAID());
        playerPrefProxy.GAId = PrivetorLab.Sys.KSysMgr.getInstance().GetGAID();
        // Device details are sent as one JSON string, with gameVersion set first so it matches the
        // separate gameVersion parameter.
        DeviceInfo devInfo = KPlatform.getDeviceInfo();
        devInfo.gameVersion = ApplicationVO.gameVersion;
        string mobileInfo = JsonFx.Json.JsonWriter.Serialize(devInfo);
        param.Add("mobileInfo", mobileInfo);
        if (GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<UserVO>("api/user/signin.php", param, signIn_complteHandler);
        }
        else
        {
            DServerConnection.instance.Post<UserVO>("gateway.php", param, signIn_complteHandler);
        }
	}

    /// <summary>
    /// Fields are stored only on success, but SIGNIN_RESPONSE is sent in every case with the raw
    /// reply. Listeners therefore have to check success themselves.
    /// </summary>
    void signIn_complteHandler(UserVO vo)
    {
        PlayerPrefsProxy playerProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;

        if (vo.success)
        {
            // Compares the world stored from earlier with the new one. On a change, the preloaded
            // strings are dropped, so upgrade_completedHandler reads the cache file again instead
            // of using them.
            if (ApplicationVO.world != vo.world.ToString())
            {
                preLocalDic = null;
            }
            PlayerPrefs.SetString("worldID", vo.world.ToString());
            ApplicationVO.uid = vo.uid.ToString();
            ApplicationVO.world = vo.world.ToString();
            ApplicationVO.loginToken = vo.loginToken;
            ApplicationVO.naid = vo.naid;
            PlayerPrefsProxy playerPrefProxy = ApplicationFacade.Instance.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
            playerPrefProxy.Email = vo.email;

            // Feature toggle keys arrive as strings and are parsed to ints; for example, key 12
            // with value 1 gives FeatureToggle[12] = 1. A non-numeric key makes int.Parse throw.
            // Without a feature_toggle map, the previous dictionary stays.
            if ( vo.feature_toggle != null )
            {
                ApplicationVO.FeatureToggle = new Dictionary<int, int>();
                foreach( var kv in vo.feature_toggle )
                {
                    int kvKey = int.Parse( kv.Key );
                    ApplicationVO.FeatureToggle[kvKey] = kv.Value;
                }
            }

            ApplicationVO.chatInfo = vo.chat;

            GATA.InitGCM();
            playerProxy.Naid = vo.naid;
            playerProxy.AccessToken = vo.access_token;
            KDebug.Log("sign OK with NAID:{0}", vo.naid);

            signUserVO = vo;

            FTEProxy fteProxy = Facade.RetrieveProxy("FTEProxy") as FTEProxy;

            fteProxy.FTE_350 = vo.fte_350;

            // userStatus 0 sends the signup and install events and 1 sends the visit event; any
            // other value sends neither.
            if (vo.userStatus == 0){
                ADX.SendAdXEvent("signup", vo.uid.ToString(), string.Empty);
				KADS.TrackNanigansEvent(ApplicationVO.naid, "install", "main", null);
            }else if(vo.userStatus == 1){
				KADS.TrackNanigansEvent(ApplicationVO.naid, "visit", "dau", null);
			}

            DataStr.bUpdateKeyList = true;

            SettingSignUpMediator.loginPopUp = vo.popUpSignupPrivetor;
            SettingSignUpMediator.remindLevel = vo.signupPrivetorRemindLevel;

            if (vo.chat != null)
            {
                ChatFilter.LevelFilterHelper.Instance.ResetChatTimes(vo.chat.used);
                ChatFilter.LevelFilterHelper.Instance.SetResetTime(vo.chat.countDown);
            }
        }
        SendNotification("SIGNIN_RESPONSE", vo);
	}

    /// <summary>
    /// Sends the cached versions to the upgrade service. A version is reset to the default when its
    /// cache file is gone, so the request does not report data that can no longer be loaded.
    /// forceString is added while switchAppLang is set, and that flag is cleared only when a reply
    /// brings string content.
    /// </summary>
    public void getGDSAndString()
    {
        gdsVer = PlayerPrefs.GetString("GDS", DEF_GDS_VER);
        strVer = PlayerPrefs.GetString("STR", DEF_STR_VER);

        if (!CacheFileExists(gdsPathName))
        {
            gdsVer = DEF_GDS_VER;
        }
        if (!CacheFileExists(strPathName))
        {
            strVer = DEF_STR_VER;
        }

        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("action", "GameService.upgrade");
        param.Add("gameVersion", ApplicationVO.gameVersion);
        param.Add("stringVersion", strVer);
        param.Add("gdsVersion", gdsVer);

        PlayerPrefsProxy playerPrefProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        if (playerPrefProxy.switchAppLang)
        {
            param.Add("forceString","1");
        }

        KDebug.Log("get GDS  strVer:{0}, gdsVer:{1}, forceString{2}", strVer, gdsVer, playerPrefProxy.switchAppLang ? 1 : 0);

        if (GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<UpgradeVO>("api/game/upgrade.php", param, upgrade_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<UpgradeVO>("gateway.php", param, upgrade_completedHandler);
        }
    }

    /// <summary>
    /// A maintenance reply stops here with no notification, and a failure triggers a restart with
    /// an error text. Otherwise each part comes from the reply or, if null, from the local cache:
    /// GDS from its file, strings from preLocalDic or their file.
    /// </summary>
    protected void upgrade_completedHandler(UpgradeVO vo) {
        if (vo.isMaintainance)
        {
            return;
        }

        if (!vo.success)
        {
            SendNotification("restart_game", "LOAD GDS ERROR");
            return;
        }

        gdsVer = vo.gds.version;
        strVer = vo.str.version;

        if (vo.gds.context == null)
        {
            vo.gds.context = readLocalGDS();
        }
        else
        {
            // Caches GDSProxy.lastGdsString in encrypted form rather than the context object. It
            // also sets gds_encrypted so readLocalGDS knows to decrypt. WriteToCacheFile empties
            // the gds directory first.
            SymmetricMethod sha256 = new SymmetricMethod();
            WriteToCacheFile("gds", gdsPathName, sha256.Encrypto(GDSProxy.lastGdsString));
            PlayerPrefs.SetInt("gds_encrypted", 1);
        }

        if (vo.str.context == null)
        {
            if (preLocalDic == null)
            {
                vo.str.context = readLocalSTR();
            }
            else
            {
                vo.str.context = preLocalDic;
            }
        }
        else
        {
            // Caches the full string table and, when present, its loadingscreen entry as separate
            // files. Each write empties its own directory beforehand.
            WriteToCacheFile("str", strPathName, JsonFx.Json.JsonWriter.Serialize(vo.str.context));
            object loadingString;
            vo.str.context.TryGetValue("loadingscreen", out loadingString);
            if (null != loadingString)
            {
                WriteToCacheFile("loadingStr", loadingStrPathName, JsonFx.Json.JsonWriter.Serialize(loadingString));
            }
            PlayerPrefsProxy playerPrefProxy = Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
            playerPrefProxy.switchAppLang = false;
        }

        // A part still null here had neither reply content nor a readable cache. Its version drops
        // to the default and the whole request repeats, so data is applied only when both parts
        // exist.
        bool lostGDS = vo.gds.context == null;
        bool lostStr = vo.str.context == null;

        if (lostGDS)
        {
            gdsVer = DEF_GDS_VER;
        }
        if (lostStr) 
        {
            strVer = DEF_STR_VER;
        }

        if (lostGDS || lostStr) 
        {
            getGDSAndString();
            return;
        }
        
        // Distributes the loaded data to its consumers. The skill table is assigned before card
        // combos are generated.
        GDSProxy.Instance.gdsVO = vo.gds.context;

        OTAFabricSoundsManager.UpdateSoundNameMap(vo.gds.context.SoundNames);
        DataStr.initData(vo.str.context);
        DeckProxy.skillGds = vo.gds.context.skill;
        DeckProxy.GenerateCardComboList();

        SecretaryProxy sec = Facade.RetrieveProxy("Secretary") as SecretaryProxy;
        sec.gds = vo.gds.context.SecretarySpeech;

        GuildProxy.CrestStyle = vo.gds.context.CrestStyle;
        GuildProxy.CrestEmblem = vo.gds.context.CrestEmblem;
        GuildProxy.CrestColor = vo.gds.context.CrestColor;

        // Versions are saved only after both parts have been applied.
        PlayerPrefs.SetString("GDS", gdsVer);
        PlayerPrefs.SetString("STR", strVer);
        KDebug.Log("save GDS  strVer:{0}, gdsVer:{1}", strVer, gdsVer);

        // The checks run in order through short-circuiting: TOS, then forced migration, then
        // optional migration. The first one that shows UI skips the later checks and stops
        // PRE_GDS_STRING_OK from being sent here.
        if (!NeedShowTOS() && !NeedShowForceServerMigration() && !NeedShowServerMigration())
        {
            SendNotification("PRE_GDS_STRING_OK");
        }
    }

    /// <summary>
    /// Fire-and-forget report with ignoreRetry set to true; doNothing_completedHandler discards the
    /// reply.
    /// </summary>
    public void reportLoadingComplete(bool otaStart)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("action", "BIService.loadingComplete");
        param.Add("ignoreRetry", "true");
        param.Add("otaStart", otaStart? "1" : "0");

        DServerConnection.instance.Post<BaseVO>("gateway.php", param, doNothing_completedHandler);
    }

    public void reportOTAComplete()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "BIService.otaComplete");
        param.Add("ignoreRetry", "true");

        DServerConnection.instance.Post<BaseVO>("gateway.php", param, doNothing_completedHandler);
    }

    protected void doNothing_completedHandler(BaseVO vo) {
        
    }

    /// <summary>
    /// Applies the cached string table at startup when one can be read. A null result leaves
    /// DataStr untouched.
    /// </summary>
    void preInitLocalStr()
    {
        preLocalDic = readLocalSTR();
        if (null != preLocalDic)
        {
            DataStr.initData(preLocalDic);
        }
    }

    /// <summary>
    /// Decrypts only when the gds_encrypted key exists, so a cache without that key is parsed as
    /// plain JSON. Any read, decrypt or parse error deletes the cache file and returns null.
    /// upgrade_completedHandler then falls back to the default version.
    /// </summary>
    protected GDSVO readLocalGDS() {
        GDSVO vo = null;

        try {
            SymmetricMethod sha256 = new SymmetricMethod();
            string content = System.IO.File.ReadAllText(gdsPathName);
            if (PlayerPrefs.HasKey("gds_encrypted"))
            {
                content = sha256.Decrypto(content);
            }
            vo = JsonFx.Json.JsonReader.Deserialize<GDSVO>(content);
        }
        catch (Exception error) {
            vo = null;
            deleteFile(gdsPathName);
        }

        return vo;
    }

    /// <summary>
    /// Returns null when no file exists. A read or parse error deletes the file, so the next
    /// getGDSAndString sends the default string version.
    /// </summary>
    protected Dictionary<string, object> readLocalSTR()
    {
        Dictionary<string, object> vo = null;

        try {

            if (!CacheFileExists(strPathName))
            {
                return null;
            }

            string content = System.IO.File.ReadAllText(strPathName);
            vo = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, object>>(content);
        }
        catch (Exception error) {
            vo = null;
            deleteFile(strPathName);
        }

        return vo;
    }

	/// <summary>
	/// Passes the stored sign-in reply on as signInOk; it is null if no sign-in has succeeded.
	/// </summary>
	public void preLoadEnd () {
        Facade.SendNotification("signInOk", signUserVO);
	}

    public void getLoginStatus()
    {
        // Stops the request once a reply with rewards has been accepted, so rewards load at most
        // once per proxy.
        if (flag_loginstatus) { return; }

        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("action", "LoginService.getLoginStatus");

        if (GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<LoginStatusVO>("api/login/getloginstatus.php", param, getLoginStatus_completedHandler);
        }
        else
        {
            DServerConnection.instance.Post<LoginStatusVO>("gateway.php", param, getLoginStatus_completedHandler);
        }
    }

    /// <summary>
    /// Only a successful reply with at least one reward sets the flag and is merged. Anything else
    /// yields login_status_loaded with null and leaves later calls free to ask again.
    /// </summary>
    void getLoginStatus_completedHandler(LoginStatusVO vo)
    {
        if (vo.success && vo.rewards != null && vo.rewards.Length > 0)
        {
            flag_loginstatus = true;
            vo.mergeSelfData();
            SendNotification("login_status_loaded", vo);
        }
        else
        {
            SendNotification("login_status_loaded", null);
        }
    }

    /// <summary>
    /// Sends the highest mail ID the inbox holds; the reply resynchronizes the game clock.
    /// </summary>
    public void updateSeed()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("action", "GameService.updateSeed");
        param.Add("ignoreRetry", "true");

        InboxProxy prox = Facade.RetrieveProxy("InboxProxy") as InboxProxy;

        param.Add("maxId", prox.maxMailId.ToString());

        DServerConnection.instance.Post<UP_SEEDVO>("api/game/updateseed.php", param, updateSeed_completedHandler);
    }

    /// <summary>
    /// A failed reply is silent, with no clock update and no notification. chatInfo is replaced
    /// only when the reply includes it.
    /// </summary>
    protected void updateSeed_completedHandler(UP_SEEDVO upvo)
    {
        if (upvo.success)
        {
            _gameTime = upvo.time;
           
            if (upvo.chatInfo != null)
            {
                ApplicationVO.chatInfo = upvo.chatInfo;
            }
            SendNotification("update_seed", upvo);
        }
    }
    /// <summary>
    /// The static and instance getters read the same shared counter.
    /// </summary>
    public static long GameTime{
        get
        {
            return _gameTime;
        }
    }

    /// <summary>
    /// Each call adds one to the shared clock, and the next getTime or updateSeed reply overwrites
    /// it.
    /// </summary>
    public void onSecondTick()
    {
        _gameTime ++;
    }

	public long gameTime {
		get{
			return _gameTime;
		}
	}

    /// <summary>
    /// File names are fixed per cache type, and WriteToCacheFile empties the directory, so each
    /// type keeps a single file.
    /// </summary>
    protected string strFileName
    {
        get { return "str_en_w1"; }
    }

    protected string strPathName
    {
        get
        {
            return CacheFilePath("str", strFileName);
        }
    }

    protected string gdsFileName
    {
        get { return "gds_en_w1"; }
    }

    protected string gdsPathName
    {
        get
        {
            return CacheFilePath("gds", gdsFileName);
        }
    }

    protected string loadingStrFileName
    {
        get { return "loadingStr_en_w1"; }
    }

    protected string loadingStrPathName
    {
        get
        {
            return CacheFilePath("loadingStr", loadingStrFileName);
        }
    }
    /// <summary>
    /// Creates the directory on demand; for example, cacheType str gives the documents path
    /// followed by /cache/str/.
    /// </summary>
    public string CacheFileDir(string cacheType = "")
    {
        string fileDir = Utils.GetMobileDeviceDocumentsPath() + "/cache/" + cacheType + "/";
        if (!System.IO.Directory.Exists(fileDir))
        {
            System.IO.Directory.CreateDirectory(fileDir);
        }
        return fileDir;
    }

    /// <summary>
    /// For example, CacheFilePath with str and str_en_w1 gives the documents path followed by
    /// /cache/str/str_en_w1.json.
    /// </summary>
    public string CacheFilePath(string cacheType = "", string fileCacheBreaker = "")
    {
        string filePath = CacheFileDir(cacheType) + fileCacheBreaker + ".json";
        return filePath;
    }

    public bool CacheFileExists(string filePath)
    {        
        return System.IO.File.Exists(filePath);
    }

    /// <summary>
    /// Empties the type's directory before writing, leaving filePath as the only file there. Any
    /// I/O error returns false, and callers in this proxy ignore the result. Text is written in
    /// Encoding.Default.
    /// </summary>
    public bool WriteToCacheFile(string cacheType, string filePath, string fileContent)
    {
        try
        {
            CleanCacheDir(CacheFileDir(cacheType));
            System.IO.StreamWriter writer = new System.IO.StreamWriter(filePath, false, System.Text.Encoding.Default);
            writer.Write(fileContent);
            writer.Close();
            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    public void deleteFile(string filePath)
    {
        if (System.IO.File.Exists(filePath))
        {
            System.IO.File.Delete(filePath);
        }
    }

    /// <summary>
    /// Deletes files only, not subdirectories. It stops at the first error and returns false,
    /// possibly after some files were already removed.
    /// </summary>
    public bool CleanCacheDir(string cacheDir)
    {
        try
        {
            string[] filePaths = System.IO.Directory.GetFiles(cacheDir);
            foreach (string filePath in filePaths)
            {
                System.IO.File.Delete(filePath);
            }
            return true;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    #region OTA

    /// <summary>
    /// Collects in deleteList every resource marked initial whose URL and version are not yet in
    /// Unity's Caching. It then reports the count and sends either the list for download or
    /// pre_check_ota_resource_ok. Cards are deduplicated by imgID, and each checks two sizes with
    /// the same version; for example, three cards sharing imgID 7 add at most two entries.
    /// </summary>
    public void CheckOTAResource()
    {
        List<OTABundleVO> deleteList = new List<OTABundleVO>();
        Dictionary<string, GDS_CardVO> CardDict = GDSProxy.Instance.gdsVO.card;
        HashSet<int> existCardImgId = new HashSet<int>();
        foreach (string cardKey in CardDict.Keys)
        {
            if (existCardImgId.Contains(CardDict[cardKey].imgID))
                continue;
            existCardImgId.Add(CardDict[cardKey].imgID);

            bool isInitialRes = GDSProxy.Instance.IsInitialOTARes(CardDict[cardKey].imgID.ToString(), "0");
            if (!isInitialRes)
                continue;

            string resUrl = OTA_UITexture.GetCardResURL(CardDict[cardKey].imgID.ToString(), Card.CardSizeT.SIZE_126_126);
            int resVersion = GDSProxy.Instance.GetOTAResVersion(CardDict[cardKey].imgID.ToString(), "0");

            if (!Caching.IsVersionCached(resUrl, resVersion))
            {
                OTABundleVO vo = new OTABundleVO();
                vo.url = resUrl;
                vo.version = resVersion;
                deleteList.Add(vo);
            }

            resUrl = OTA_UITexture.GetCardResURL(CardDict[cardKey].imgID.ToString(), Card.CardSizeT.SIZE_195_293);
            resVersion = GDSProxy.Instance.GetOTAResVersion(CardDict[cardKey].imgID.ToString(), "0");

            if (!Caching.IsVersionCached(resUrl, resVersion))
            {
                OTABundleVO vo = new OTABundleVO();
                vo.url = resUrl;
                vo.version = resVersion;
                deleteList.Add(vo);
            }
        }

        // Boss and quest images are deduplicated by name, while the misc list is checked as
        // returned.
        string[] BossImgs = GDSProxy.Instance.gdsVO.imgBoss;
        HashSet<string> existedBossImg = new HashSet<string>();
        foreach (string bossImg in BossImgs)
        {
            if (existedBossImg.Contains(bossImg))
                continue;
            existedBossImg.Add(bossImg);
            bool isInitialRes = GDSProxy.Instance.IsInitialOTARes(bossImg, "1");
            if (!isInitialRes)
                continue;

            string resUrl = OTA_UITexture.GetBossResURL(bossImg);
            int resVersion = GDSProxy.Instance.GetOTAResVersion(bossImg, "1");
            if (!Caching.IsVersionCached(resUrl, resVersion))
            {
                OTABundleVO vo = new OTABundleVO();
                vo.url = resUrl;
                vo.version = resVersion;
                deleteList.Add(vo);
            }
        }


        string[] questImgs = GDSProxy.Instance.gdsVO.imgQuest;
        HashSet<string> existedQuestImg = new HashSet<string>();
        foreach (string questImg in questImgs)
        {
            if (existedQuestImg.Contains(questImg))
                continue;
            existedQuestImg.Add(questImg);
            bool isInitialRes = GDSProxy.Instance.IsInitialOTARes(questImg, "2");
            if (!isInitialRes)
                continue;

            string resUrl = OTA_UITexture.GetQuestResURL(questImg);
            int resVersion = GDSProxy.Instance.GetOTAResVersion(questImg, "2");
            if (!Caching.IsVersionCached(resUrl, resVersion))
            {
                OTABundleVO vo = new OTABundleVO();
                vo.url = resUrl;
                vo.version = resVersion;
                deleteList.Add(vo);
            }
        }

        List<string> MiscImgs = GDSProxy.Instance.GetInitialMiscOTARes();
        for (int i = 0; i < MiscImgs.Count; ++i)
        {
            string resUrl = OTA_UITexture.GetMiscResURL(MiscImgs[i]);
            int resVersion = GDSProxy.Instance.GetOTAResVersion(MiscImgs[i], "4");

            if (!Caching.IsVersionCached(resUrl, resVersion))
            {
                OTABundleVO vo = new OTABundleVO();
                vo.url = resUrl;
                vo.version = resVersion;
                deleteList.Add(vo);
            }
        }

        // Audio versions come from the dictionary itself rather than from GetOTAResVersion.
        Dictionary<string, int> dict_audioFile = GDSProxy.Instance.GetInitialAudioOTARes();
        foreach (KeyValuePair<string, int> kvp in dict_audioFile)
        {
            string filename = kvp.Key;
            int fileVer = kvp.Value;

            string resURL = OTAFabricSoundsManager.GetOTAURLBySoundName(filename);
            int resVersion = fileVer;
            if (!Caching.IsVersionCached(resURL, resVersion))
            {
                OTABundleVO vo = new OTABundleVO();
                vo.url = resURL;
                vo.version = resVersion;
                deleteList.Add(vo);
            }
        }

        // The count is always sent first, even when it is zero.
        SendNotification("pre_check_ota_resource_start", deleteList.Count);
        if (deleteList.Count > 0)
        {
            SendNotification("game_download_launch_ota_resource", deleteList);
        }
        else
        {
            SendNotification("pre_check_ota_resource_ok");
        }
    }
    #endregion

    /// <summary>
    /// Sends nothing before sign-in has stored a login token. Extra parameters are added with Add,
    /// so a key equal to action, type, ignoreRetry or ignoreFakeServer throws ArgumentException.
    /// </summary>
    public void SendCommonBILog(string type, Dictionary<string, string> param = null)
    {
        if (!string.IsNullOrEmpty(ApplicationVO.loginToken))
        {
            Dictionary<string, string> fullParam = new Dictionary<string, string>();
            fullParam.Add("action", "BIService.custom");
            fullParam.Add("type", type);
            fullParam.Add("ignoreRetry", "true");
            fullParam.Add("ignoreFakeServer", "true");
            if (param != null && param.Count > 0)
            {
                foreach (var item in param)
                {
                    fullParam.Add(item.Key, item.Value);
                }
            }
            DServerConnection.instance.Post<BaseVO>("gateway.php", fullParam, CompleteBILogCallBack);
        }
    }
    public void CompleteBILogCallBack(BaseVO vo) { }

    #region Login Rewards

    /// <summary>
    /// getLoginRewards and manualShowLoginRewards post the same request and differ only in the
    /// notification their handler sends.
    /// </summary>
    public void getLoginRewards()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();

        param.Add("action", "GameService.getLoginRewards");

        DServerConnection.instance.Post<NewLoginRewardVO>("gateway.php", param, getLoginReward_completedHandler);
    }

    void getLoginReward_completedHandler(NewLoginRewardVO vo)
    {
        SendNotification("login_reward_loaded", vo);
    }

    public void manualShowLoginRewards()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GameService.getLoginRewards");
        DServerConnection.instance.Post<NewLoginRewardVO>("gateway.php", param, manualShowLoginRewards_completedHandler);
    }

    void manualShowLoginRewards_completedHandler(NewLoginRewardVO vo)
    {
        SendNotification("manul_show_login_reward", vo);
    }

    /// <summary>
    /// Collects the reward through the dedicated endpoint; the reply goes out as show_reward_detail
    /// whether it succeeded or not.
    /// </summary>
    public void SendCollectLoginReward()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GameService.getReward");
        DServerConnection.instance.Post<LoginRewardDetialVO>("api/user/getloginreward.php", param, (rewardVo) =>
        {
            SendNotification("show_reward_detail", rewardVo);
        });
    }

    #endregion

    /// <summary>
    /// This form routes the realm list to module_online_realms_list. The overload lets callers such
    /// as NeedShowServerMigration supply their own handler.
    /// </summary>
    public void getOnlineServers()
    {
        getOnlineServers(onlineServers_completeHandler);
    }

    public void getOnlineServers(CompleteCallBack<RealmsInfosVO> _callBack)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "GameService.getOnlineServer");
        if (GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<RealmsInfosVO>("api/game/getonlineserver.php", param, _callBack);
        }
        else
        {
            DServerConnection.instance.Post<RealmsInfosVO>("gateway.php", param, _callBack);
        }
    }

    protected void onlineServers_completeHandler(RealmsInfosVO vo)
    {
        SendNotification("module_online_realms_list", vo);
    }

    /// <summary>
    /// desiredServerId is sent unchanged as desiredWorld, and the reply is broadcast without
    /// inspection.
    /// </summary>
    public void changeOnlineServer(string desiredServerId)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "UserService.changeLoginServer");
        param.Add("desiredWorld", desiredServerId);

        if (GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<RealmSwitchVO>("api/user/changeloginserver.php", param, changeOnlineServer_completeHandler);
        }
        else
        {
            DServerConnection.instance.Post<RealmSwitchVO>("gateway.php", param, changeOnlineServer_completeHandler);
        }
    }

    protected void changeOnlineServer_completeHandler(RealmSwitchVO vo)
    {
        SendNotification("module_change_realms", vo);
    }

    #region Stringkey feedback

    /// <summary>
    /// Appends a semicolon after each key in HashSet order; for example, a and b become a;b;. A
    /// null or empty set sends nothing, and no callback handles the reply.
    /// </summary>
    public void SendGotStringkeys(HashSet<string> keys)
    {
        if (null != keys && keys.Count > 0)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (var key in keys)
            {
                sb.Append(key + ";");
            }
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("action", "GameService.updateKeyList");
            param.Add("keys", sb.ToString());
            param.Add("ignoreRetry", "true");

            if (GAME_SERVICE_POST)
            {
                DServerConnection.instance.Post<BaseVO>("api/game/updatekeylist.php", param, null, null);
            }
            else
            {
                DServerConnection.instance.Post<BaseVO>("gateway.php", param, null, null);
            }
        }
    }
    #endregion

    /// <summary>
    /// Restarts the game once any reply arrives, without checking success.
    /// </summary>
    public void TransToNewWorld()
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "UserService.askTransData2NewWorld");
        DServerConnection.instance.Post<BaseVO>("api/user/asktransdata2newworld.php", param, OnTransToNewWorld);
    }

    private void OnTransToNewWorld(BaseVO vo)
    {
        SendNotification("restart_game");
    }

    /// <summary>
    /// Names the chosen world and goes through gateway.php regardless of GAME_SERVICE_POST.
    /// </summary>
    public void ForceTransToNewWorld(int world)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("action", "UserService.askTransData2NewWorld");
        param.Add("selectWorld", world.ToString());
        DServerConnection.instance.Post<ServerMigrationVO>("gateway.php", param, OnForceTransToNewWorld);
    }

    /// <summary>
    /// Shows a confirmation with the gems value formatted into its text. Its callback restarts the
    /// game without reading the answer.
    /// </summary>
    void OnForceTransToNewWorld(ServerMigrationVO vo)
    {
        ConfirmationVO data = new ConfirmationVO(DataStr.getString("datamigration.window.06",vo.gems), null, 1, (yes)=>{
            SendNotification("restart_game");
        }, false);
        SendNotification("showConfirmation", data);
    }
}
