/*
 * Builds guild requests for the game server and turns the replies into PureMVC notifications for
 * the guild screens. Each public request method fills a string dictionary whose "action" key names
 * a GuildService call, adds its arguments, and posts it through DServerConnection.instance.Post
 * with a typed reply object and a completion handler. The handler checks success and often a
 * status field, then sends a notification. In many handlers status 0 sends
 * notification_leave_guild_success. In the getGuild family, any status other than 1 opens the
 * guild gate. Shared state is the static crest and chest config arrays, the static
 * GUILD_SERVICE_POST switch, and the clearModule_ flag, which getGuild sets before its request and
 * its handler reads afterwards.
 */
using System;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// proxy, 用于处理guild相关的connection, 数据格式
/// </summary>
public class GuildProxy : Proxy {
    public static bool GUILD_SERVICE_POST = true;

    /// <summary>
    /// `new` hides the base Proxy NAME. The constructor passes this value to the base class, so
    /// other code can retrieve this proxy from the facade under "GuildProxy".
    /// </summary>
    public new const string NAME = "GuildProxy";

    /** the leaderboard getGuildLeaderboard asks for (searchType) */
    public enum GuildRankType { TOTAL_RANKS = 1, WEEKLY_RANKS = 2, DAILY_RANKS = 3 }

    /// <summary>
    /// Crest style config used by CheckCrestRes. A null or empty array means that method checks no
    /// style images.
    /// </summary>
    public static GDS_CrestStyle[] CrestStyle = null;
    /// <summary>
    /// Emblem config used by CheckCrestRes in the same way as CrestStyle: null or empty means no
    /// emblem images are checked.
    /// </summary>
    public static GDS_CrestEmblem[] CrestEmblem = null;
    public static GDS_CrestColor[] CrestColor = null;

    /// <summary>
    /// Chest level config. getGuild_completeHandler-style gift replies overwrite it only when the
    /// reply carries a non-null guildGiftLevelConfig; a null config leaves the previous value in
    /// place.
    /// </summary>
    public static GDS_GuildChest[] GuildChest = null;

    /// <summary>
    /// Registers under NAME so the facade lookup by "GuildProxy" finds this instance.
    /// </summary>
    public GuildProxy()
        : base(NAME) {

    }

    /// <summary>
    /// 主动刷新guild界面
    /// </summary>
    public void RefreshGuildExplicitly() {
        // Sends the same getGuild request as getGuild but routes the reply to its own handler.
        // That handler sends a refresh reply instead of opening the main view, and it neither
        // reads nor changes clearModule_.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.getGuild");
        
                // The two branches differ only in the endpoint path; the parameters and the
                // handler are the same.
                if (GUILD_SERVICE_POST)
                {
                    DServerConnection.instance.Post<GuildVO>("api/guild/getguild.php", queryParams, RefreshGuildExplicitly_completedHandler);
                }
                else
                {
                    DServerConnection.instance.Post<GuildVO>("gateway.php", queryParams, RefreshGuildExplicitly_completedHandler);
                }
    }

    /// <summary>
    /// With status 1 the existing guild view gets notification_refresh_guild_reply. Any other
    /// status, including 0, sends notification_open_guild_gate with the reply.
    /// </summary>
    private void RefreshGuildExplicitly_completedHandler(GuildVO gvo) {
        if (gvo.success) {
			if(gvo.status != 1)
			{
				SendNotification("notification_open_guild_gate",gvo); 
			}else
			{
				SendNotification("notification_refresh_guild_reply", gvo);
			}
        } else {
        }
    }


    /// <summary>
    /// Set by getGuild(bool) and read later in getGuild_completedHandler. Because it is one
    /// instance field rather than part of the request, a second getGuild(bool) call made before the
    /// first reply arrives overwrites it, and the first reply then sees the later value. The
    /// getGuild(callback) overload does not reset it.
    /// </summary>
    private bool clearModule_ = false;

    /// <summary>
    /// 打开Guild界面
    /// </summary>
    public void getGuild(bool clearModule = false) {
        // Must be stored before the request is sent, since the handler reads it when the reply
        // arrives.
        clearModule_ = clearModule;
        // Hands off to the overload with this proxy's own handler, so the clearModule_ flag is
        // honoured only on this path.
        getGuild(getGuild_completedHandler);
    }

    /// <summary>
    /// Lets a caller take the raw GuildVO reply through its own callback. No notification is sent
    /// from here and clearModule_ plays no part.
    /// </summary>
    public void getGuild(CompleteCallBack<GuildVO> callback) {

        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.getGuild");
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildVO>("api/guild/getguild.php", queryParams, callback);
		}else
		{
        	DServerConnection.instance.Post<GuildVO>("gateway.php", queryParams, callback);
		}
    }

    /// <summary>
    /// Status other than 1 opens the guild gate. Status 1 first clears the module stack if
    /// clearModule_ was set, then sends notification_open_guild_main. Clearing first means the main
    /// guild view is opened on top of the emptied stack rather than under older modules.
    /// </summary>
    protected void getGuild_completedHandler(GuildVO gvo) {
        if (gvo.success) {
			if(gvo.status != 1)
			{
				SendNotification("notification_open_guild_gate",gvo); 
			}else
			{
				if(clearModule_)
				{
					ModuleStackProxy tModuleStackProxy = ApplicationFacade.Instance.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
					//清空模块, 保留主界面.
					tModuleStackProxy.ClearModule(true); 					
				}
				
				SendNotification("notification_open_guild_main", gvo);
			}
        } else {
        }
    }


    /// <summary>
    /// Overwrites three requirement fields with fixed values: joinNeedLevel 1, needLevel 1 and
    /// needGold 5000.
    /// </summary>
    private void SetFakeData(ref GuildVO gvo) {
        gvo.joinNeedLevel = 1;
        gvo.needLevel = 1;
        gvo.needGold = 5000;
    }

	/// <summary>
	/// Makes sure every crest image bundle is in Unity's cache before the crest editor opens. For
	/// each style and each emblem it builds a full-size URL and a small URL, and checks each
	/// against Caching.IsVersionCached with that entry's Version. Each missing one becomes an
	/// OTABundleVO. For example, three styles all cached plus two emblems whose small images are
	/// missing give a list of two, which takes the download path; an empty list opens the editor at
	/// once.
	/// </summary>
	public void CheckCrestRes(GuildVO vo)
	{
		List<OTABundleVO> bulist = new List<OTABundleVO>();
		// A null or empty array is skipped, so with no config loaded the list stays empty and the
		// editor opens directly.
		if(CrestStyle != null && CrestStyle.Length > 0)
		{
			foreach(GDS_CrestStyle cstyle in CrestStyle)
			{
				string url = CrestItemCommonBase.GetCrestResURL(cstyle.CrestStyleImageName);
				int version = cstyle.Version;
				if(Caching.IsVersionCached(url, version) == false)
				{
					OTABundleVO ovo = new OTABundleVO();
					ovo.url = url;
					ovo.version = version;
					bulist.Add(ovo);
				}
				// The small image shares the entry's Version, so both sizes are cached and checked
				// under the same number.
				url = CrestItemCommonBase.GetSmallCrestResURL(cstyle.CrestStyleImageName);
				if(Caching.IsVersionCached(url, version) == false)
				{
					OTABundleVO ovo = new OTABundleVO();
					ovo.url = url;
					ovo.version = version;
					bulist.Add(ovo);
				}
			}
		}
		// Same two-size check as for styles, but keyed on CrestImageName.
		if(CrestEmblem!= null  && CrestEmblem.Length > 0)
		{
			foreach(GDS_CrestEmblem cstyle in CrestEmblem)
			{
				string url = CrestItemCommonBase.GetCrestResURL(cstyle.CrestImageName);
				int version = cstyle.Version;
				if(Caching.IsVersionCached(url, version) == false)
				{
					OTABundleVO ovo = new OTABundleVO();
					ovo.url = url;
					ovo.version = version;
					bulist.Add(ovo);
				}
				url = CrestItemCommonBase.GetSmallCrestResURL(cstyle.CrestImageName);
				if(Caching.IsVersionCached(url, version) == false)
				{
					OTABundleVO ovo = new OTABundleVO();
					ovo.url = url;
					ovo.version = version;
					bulist.Add(ovo);
				}
			}
		}
		// Nothing missing: the editor is opened with the guild reply and the method returns. No
		// download is requested and bBeginDownloadOTA is left unchanged.
		if(bulist.Count == 0)
		{
			SendNotification("notificaion_open_edit_crest",vo); 
		    return;
		}
		
		// Download path: the missing bundles are requested, the guild reply is broadcast, and then
		// bBeginDownloadOTA is set. The flag is set only on this path, after both notifications
		// have gone out.
		ApplicationFacade.Instance.SendNotification("game_download_ingame_ota_resource",bulist);
		ApplicationFacade.Instance.SendNotification("notification_get_guild_value",vo);
		GuildEditCrestMediator.bBeginDownloadOTA = true;
	}
    /// <summary>
    /// 创建公会
    /// </summary>
    public void createGuild(string name, string desc, string joinType) {
        // The join type is sent as the caller's string without conversion. The reply is parsed as
        // a GuildVO so the crest check can pass it on.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.createGuild");
        queryParams.Add("name", name);
        queryParams.Add("description", desc);
        queryParams.Add("type", joinType);
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildVO>(
	            "api/guild/createguild.php",
	            queryParams,
	            createGuild_completedHandler);
		}
		else
		{
	        DServerConnection.instance.Post<GuildVO>(
	            "gateway.php",
	            queryParams,
	            createGuild_completedHandler);
		}
    }

    /// <summary>
    /// On success it announces creation, marks the crest edit as the first one, and runs
    /// CheckCrestRes with the new guild reply, so the crest editor or the crest download follows
    /// straight on. On failure it only logs an error.
    /// </summary>
    protected void createGuild_completedHandler(GuildVO gvo) {
        if (gvo.success) {
            SendNotification("notification_creat_succ", gvo);
			// Set before CheckCrestRes, because that call may open the crest editor immediately
			// and the editor can then already read the flag.
			GuildEditCrestMediator.bFirstTimeEditCrest = true;
			CheckCrestRes(gvo);
		}
		else
		{
			Debug.LogError("crest failed!");
        }
    }

    /// <summary>
    /// 公会搜索
    /// </summary>
    public void lookupGuild(string prefix, string page, int count, bool bFirst = false, int searchType = 4) {
        // A first search always starts at page "0", whatever page the caller passed. searchType
        // defaults to 4, which lies outside GuildRankType.
        if (bFirst)
            page = "0";

        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.lookupGuild");
        queryParams.Add("prefix", prefix);
        queryParams.Add("page", page);
        queryParams.Add("count", count.ToString());
        queryParams.Add("searchType", searchType.ToString());

        // The branches differ only in the handler: a first search clears earlier screens, and
        // later pages only refresh the list.
        if (bFirst) {
			if(GUILD_SERVICE_POST)
			{
				DServerConnection.instance.Post<GuildLookupVO>(
	                "api/guild/lookupguild.php", 
	                queryParams, 
	                firstLookupGuild_completedHandler);
			}else
			{
	            DServerConnection.instance.Post<GuildLookupVO>(
	                "gateway.php", 
	                queryParams, 
	                firstLookupGuild_completedHandler);
			}
        }
        else {
			if(GUILD_SERVICE_POST)
			{
	            DServerConnection.instance.Post<GuildLookupVO>(
	                "api/guild/lookupguild.php", 
	                queryParams, 
	                lookupGuild_completedHandler);
			}else
			{
	            DServerConnection.instance.Post<GuildLookupVO>(
	                "gateway.php", 
	                queryParams, 
	                lookupGuild_completedHandler);
			}
        }
    }

    /// <summary>
    /// Pops the module stack with false before sending the results, so the search view opens on a
    /// cleared stack.
    /// </summary>
    protected void firstLookupGuild_completedHandler(GuildLookupVO gvo) {
        if (gvo.success) {
            //清空.所有之前界面都要清空.
            ApplicationFacade.Instance.SendNotification("popModuleStack",false);
            SendNotification("notification_lookup_guild_response", gvo);
        } else {
        }
    }

    /// <summary>
    /// Later pages go to a refresh notification instead, leaving the open search view in place.
    /// </summary>
    protected void lookupGuild_completedHandler(GuildLookupVO gvo) {
        if (gvo.success) {
            SendNotification("notification_lookup_guild_refresh_response", gvo);
        } else {
        }
    }

    /// <summary>
    /// guild leaderboard
    /// </summary>
    public void getGuildLeaderboard(string prefix, string page, int count, int searchType = 1) {
        // Uses the same lookupGuild action and endpoint as the guild search, and searchType picks
        // the list. The default 1 is TOTAL_RANKS, with 2 weekly and 3 daily. Search uses 4 and the
        // war leaderboard uses 5.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.lookupGuild");
        queryParams.Add("prefix", prefix);
        queryParams.Add("page", page);
        queryParams.Add("count", count.ToString());
        queryParams.Add("searchType", searchType.ToString());

		// The test is written negated, but the mapping matches the other methods: false goes to
		// gateway.php and true goes to the api path.
		if(!GUILD_SERVICE_POST)
		{
        DServerConnection.instance.Post<GuildLookupVO>(
            "gateway.php", 
            queryParams, 
            getGuildLeaderboard_completedHandler);
			}else
			{
        DServerConnection.instance.Post<GuildLookupVO>(
            "api/guild/lookupguild.php", 
            queryParams, 
            getGuildLeaderboard_completedHandler);
			}
    }

    /// <summary>
    /// Status 0 is treated as no longer being in a guild and sends
    /// notification_leave_guild_success. Any other status opens the leaderboard page with the
    /// reply.
    /// </summary>
    protected void getGuildLeaderboard_completedHandler(GuildLookupVO gvo) {
        if (gvo.success) {
			if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
				SendNotification("notification_open_guild_leaderboard_page", gvo); 
			}
        } else {
        }
    }

    /// <summary>
    /// 编辑Guild界面
    /// </summary>
    public void editGuildDesc(string guildId, string desc) {
        // Sends the guild id with the new description text as given; the reply type is
        // GuildEditDescVO.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.editDesc");
        queryParams.Add("guildId", guildId);
        queryParams.Add("desc", desc);
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildEditDescVO>(
	            "api/guild/editdesc.php", 
	            queryParams, 
	            editGuildDesc_completedHandler);
			}
			else
			{
        DServerConnection.instance.Post<GuildEditDescVO>(
            "gateway.php", 
            queryParams, 
            editGuildDesc_completedHandler);
			}
    }

    protected void editGuildDesc_completedHandler(GuildEditDescVO gvo) {
        if (gvo.success) {
        } else {
        }
    }

    public void editGuildAnnoumcement(string guildId, string annu) {
        // Works like editGuildDesc with the "announcement" key and the editAnnouncement action,
        // and it reuses GuildEditDescVO as the reply type.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.editAnnouncement");
        queryParams.Add("guildId", guildId);
        queryParams.Add("announcement", annu);
		
			
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildEditDescVO>(
	            "api/guild/editannouncement.php", 
	            queryParams, 
	            editGuildAnnu_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildEditDescVO>(
            "gateway.php", 
            queryParams, 
            editGuildAnnu_completedHandler);
		}
    }

    protected void editGuildAnnu_completedHandler(GuildEditDescVO gvo) {
        if (gvo.success) {
        } else {
        }
    }

    /// <summary>
    /// 获得guild members
    /// </summary>
    public void getGuildMembers(string guildId, string page, int selectType = 0) {
        // The page size is fixed at "8" members. The caller chooses the page and selectType, which
        // defaults to 0.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.getMembers");
        queryParams.Add("guildId", guildId);
        queryParams.Add("page", page);
        queryParams.Add("count", "8");
        queryParams.Add("selectType", selectType.ToString());

		// Negated test as in getGuildLeaderboard: false goes to gateway.php and true goes to
		// getmembers.php.
		if(!GUILD_SERVICE_POST)
		{
        DServerConnection.instance.Post<GuildMembersVO>(
            "gateway.php", 
            queryParams, 
            getGuildMembers_completedHandler);
			}else
			{
        DServerConnection.instance.Post<GuildMembersVO>(
            "api/guild/getmembers.php", 
            queryParams, 
            getGuildMembers_completedHandler);
			}
    }

    /// <summary>
    /// Status 0 sends notification_leave_guild_success; otherwise the members page opens with this
    /// reply. The kick, demote and promote handlers follow the same rule with the same reply type,
    /// so after those actions the page is redrawn from their own reply.
    /// </summary>
    protected void getGuildMembers_completedHandler(GuildMembersVO gvo) {
        if (gvo.success) {
		    if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
				SendNotification("notifcation_open_guild_members_page", gvo);
			}

        } else {
        }
    }

    /// <summary>
    /// 加入guild
    /// </summary>
    public void joinGuild(string guildId) {
        // Direct join by guild id. The reply is a GuildVO, so a successful join can open the guild
        // main view without another getGuild call.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.join");
        queryParams.Add("guildId", guildId);

		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildVO>(
	            "api/guild/join.php", 
	            queryParams, 
	            joinGuild_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildVO>(
            "gateway.php", 
            queryParams, 
            joinGuild_completedHandler);
		}
    }

    /// <summary>
    /// Only status 1 opens the main guild view; a success with any other status sends nothing.
    /// </summary>
    protected void joinGuild_completedHandler(GuildVO gvo) {
        if (gvo.success) {
			if(gvo.status == 1)
            	SendNotification("notification_open_guild_main", gvo);
        } else {
        }
    }

    /// <summary>
    /// 请求加入guild
    /// </summary>
    public void requestJoinGuild(string guildId) {
        // Join request by guild id, posted to request.php when the switch is on.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.request");
        queryParams.Add("guildId", guildId);

		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildVO>(
	            "api/guild/request.php", 
	            queryParams, 
	            requestJoinGuild_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildVO>(
            "gateway.php", 
            queryParams, 
            requestJoinGuild_completedHandler);
		}
    }

    protected void requestJoinGuild_completedHandler(GuildVO gvo) {
        if (gvo.success) {
            
        } else {
        }
    }

    /// <summary>
    /// 上级操作
    /// </summary>
    public void kickGuildMemeber(string playerUid) {
        // The target player's uid goes under the "to" key; demote and promote use the same key.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.kick");
        queryParams.Add("to", playerUid);

		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildMembersVO>(
	            "api/guild/kick.php", 
	            queryParams,
	            kickGuildMemeber_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildMembersVO>(
            "gateway.php", 
            queryParams,
            kickGuildMemeber_completedHandler);
		}
    }

    /// <summary>
    /// Same status rule as getGuildMembers_completedHandler: 0 means leave success, anything else
    /// redraws the members page from the reply.
    /// </summary>
    protected void kickGuildMemeber_completedHandler(GuildMembersVO gvo) {
        if (gvo.success) {
            if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
				SendNotification("notifcation_open_guild_members_page", gvo);
			}
		} else {
        }
    }

    public void demoteGuildMemeber(string playerUid) {
        // Same shape as the kick request; only the action and endpoint differ.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.demote");
        queryParams.Add("to", playerUid);

		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildMembersVO>(
	            "api/guild/demote.php", 
	            queryParams, 
	            demoteGuildMemeber_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildMembersVO>(
            "gateway.php", 
            queryParams, 
            demoteGuildMemeber_completedHandler);
		}
    }

    /// <summary>
    /// Same status rule as the kick handler.
    /// </summary>
    protected void demoteGuildMemeber_completedHandler(GuildMembersVO gvo) {
        if (gvo.success) {
            if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
				SendNotification("notifcation_open_guild_members_page", gvo);
			}
        } else {
        }
    }

    public void promoteGuildMemeber(string playerUid) {
        // Same shape as the kick request; only the action and endpoint differ.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.promote");
        queryParams.Add("to", playerUid);
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildMembersVO>(
	            "api/guild/promote.php", 
	            queryParams, 
	            promoteGuildMemeber_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildMembersVO>(
            "gateway.php", 
            queryParams, 
            promoteGuildMemeber_completedHandler);
		}
    }

    /// <summary>
    /// Same status rule as the kick handler.
    /// </summary>
    protected void promoteGuildMemeber_completedHandler(GuildMembersVO gvo) {
        if (gvo.success) {
            if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
				SendNotification("notifcation_open_guild_members_page", gvo);
			}
        } else {
        }
    }

    /// <summary>
    /// 离开guild
    /// </summary>
    public void leaveGuild() {
        // Carries only the action; the server works out which player is leaving.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.leave");
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildLeaveVO>(
	            "api/guild/leave.php", 
	            queryParams, 
	            leaveGuild_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildLeaveVO>(
            "gateway.php", 
            queryParams, 
            leaveGuild_completedHandler);
		}
    }

    /// <summary>
    /// The success notification carries no body, unlike most others here, so its listeners get no
    /// reply data.
    /// </summary>
    protected void leaveGuild_completedHandler(GuildLeaveVO gvo) {
        if (gvo.success) {
            SendNotification("notification_leave_guild_success");
        } else {
        }
    }

    /// <summary>
    /// undisband guild
    /// </summary>
    public void undisbandGuild() {
        // Carries only the action; the reply type is GuildUndisbandVO.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.undisband");
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildUndisbandVO>(
	            "api/guild/undisband.php", 
	            queryParams, 
	            undisbandGuild_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildUndisbandVO>(
            "gateway.php", 
            queryParams, 
            undisbandGuild_completedHandler);
		}
    }

    protected void undisbandGuild_completedHandler(GuildUndisbandVO gvo) {
        // On success the reply is forwarded with notification_undisband_guild_success.
        if (gvo.success) {
            SendNotification("notification_undisband_guild_success", gvo);
        } else {
        }
    }

    /// <summary>
    /// disband guild
    /// </summary>
    public void disbandGuild() {
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        // Carries only the action; the reply type is GuildDisbandVO.
        queryParams.Add("action", "GuildService.disband");
		
		if(GUILD_SERVICE_POST)
		{
				DServerConnection.instance.Post<GuildDisbandVO>(
            		"api/guild/disband.php", 
            		queryParams, 
            		disbandGuild_completedHandler);

		}
		else
		{
        DServerConnection.instance.Post<GuildDisbandVO>(
            "gateway.php", 
            queryParams, 
            disbandGuild_completedHandler);
		}
    }

    protected void disbandGuild_completedHandler(GuildDisbandVO gvo) {
        // On success the reply is forwarded with notification_disband_guild_success.
        if (gvo.success) {
            SendNotification("notification_disband_guild_success", gvo);
        }
    }

    /// <summary>
    /// 保存guild options
    /// </summary>
    public void saveGuildOption(OptionsSetting setting) {
        // joinType is converted with ToString, and the three rank aliases are sent as the caller's
        // strings.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.saveOption");
        queryParams.Add("joinType", setting.joinType.ToString());
        queryParams.Add("leaderAlias", setting.leaderAlias);
        queryParams.Add("officerAlias", setting.officerAlias);
        queryParams.Add("memberAlias", setting.memberAlias);
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildOptionVO>(
	            "api/guild/saveoption.php",
	            queryParams, 
	            saveGuildOption_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildOptionVO>(
            "gateway.php",
            queryParams, 
            saveGuildOption_completedHandler);
		}
    }

    /// <summary>
    /// Only status 0 acts, by sending notification_leave_guild_success; a save with any other
    /// status sends nothing.
    /// </summary>
    protected void saveGuildOption_completedHandler(GuildOptionVO gvo) {
        if (gvo.success) {
			if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}
        }   
    }

    public void openGuildMainPage() {
        // Same getGuild request as getGuild, but its handler maps the status differently.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.getGuild");
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildVO>(
	            "api/guild/getguild.php",
	            queryParams, 
	            openGuildMainPage_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildVO>(
            "gateway.php",
            queryParams, 
            openGuildMainPage_completedHandler);
		}
    }

    /// <summary>
    /// Status 1 opens notification_open_guild_main_page. Any other status sends
    /// notification_leave_guild_success, where the getGuild handlers would open the gate instead.
    /// </summary>
    protected void openGuildMainPage_completedHandler(GuildVO gvo) {
        if (gvo.success) {
		    if(gvo.status == 1){
				SendNotification("notification_open_guild_main_page", gvo);
			}else{
				SendNotification("notification_leave_guild_success");
			}
        } else {
        }
    }

    public void inviteJoinGuild(string playerName, string uid) {
        // Sends both the invitee's name and uid; the reply type is GuildInviteVO.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.invite");
        queryParams.Add("name", playerName);
        queryParams.Add("inviteUid", uid);
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildInviteVO>(
	            "api/guild/invite.php",
	            queryParams, 
	            inviteJoinGuild_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildInviteVO>(
            "gateway.php",
            queryParams, 
            inviteJoinGuild_completedHandler);
		}
    }

    /// <summary>
    /// Only status 0 sends a notification.
    /// </summary>
    protected void inviteJoinGuild_completedHandler(GuildInviteVO gvo) {
        if (gvo.success) {
		    if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}
        } else {
        }
    }

    public void getGuildOption() {
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        // Reuses the getGuild action and endpoint, but parses the reply as a GuildOptionVO for the
        // options page.
        queryParams.Add("action", "GuildService.getGuild");
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildOptionVO>(
	            "api/guild/getguild.php",
	            queryParams, 
	            getGuildOption_completedHandler);
		}else
		{
        DServerConnection.instance.Post<GuildOptionVO>(
            "gateway.php",
            queryParams, 
            getGuildOption_completedHandler);
		}
    }

    /// <summary>
    /// Status 0 sends notification_leave_guild_success; otherwise the options page opens with the
    /// reply.
    /// </summary>
    protected void getGuildOption_completedHandler(GuildOptionVO gvo) {
        if (gvo.success) {
			if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
				SendNotification("notification_open_guild_options_page", gvo);
			}
        } else {
        }
    }

    public void editCrest(CrestSetting setting) {
        // The four crest settings are sent as ToString values; the reply is a GuildVO.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.editCrest");
        queryParams.Add("crestStyleId", setting.crestStyleId.ToString());
        queryParams.Add("crestBaseColor", setting.crestBaseColor.ToString());
        queryParams.Add("crestPrimaryColor", setting.crestPrimaryColor.ToString());
        queryParams.Add("crestEmblem", setting.crestEmblem.ToString());
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildVO>(
	            "api/guild/editcrest.php",
	            queryParams, 
	            editCrest_completedHandler);
		}
		else
		{
        DServerConnection.instance.Post<GuildVO>(
            "gateway.php",
            queryParams, 
            editCrest_completedHandler);
		}
    }   

    /// <summary>
    /// Status 0 sends notification_leave_guild_success; otherwise notification_open_guild_main is
    /// re-sent with the updated guild, so the main view shows the new crest.
    /// </summary>
    protected void editCrest_completedHandler(GuildVO gvo) {
        if (gvo.success) {
		    if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
				SendNotification("notification_open_guild_main", gvo);
			}
        } else {
        }
    }

    /// <summary>
    /// guild member pk
    /// </summary>
    public void memberPK(string to, int deckId) {
        // Sends the opponent under "to" and the chosen deck id; the reply is a PVPInfoVO.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.memberPK");
        queryParams.Add("to", to);
        queryParams.Add("deckId", deckId.ToString());
		
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<PVPInfoVO>(
	            "api/guild/memberpk.php", 
	            queryParams, 
	            memberPK_completedHandler);
		}
		else
		{
        	DServerConnection.instance.Post<PVPInfoVO>(
	            "gateway.php", 
	            queryParams, 
	            memberPK_completedHandler);
		}
    }

    protected void memberPK_completedHandler(PVPInfoVO pvo) {
        if (pvo.success) {
            // mergeSelfData runs on the reply before the broadcast, so getPvPBattleInfoOk
            // listeners receive the object after that call.
            pvo.mergeSelfData();
            SendNotification("getPvPBattleInfoOk", pvo);
        } else {
        }
    }


    /// <summary>
    /// 获取礼品
    /// </summary>
    public void getGuildGifts(string page,string lookCnt) {
        // Page and count are passed through as the caller's strings, without parsing.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.getChests");
        queryParams.Add("page", page);
        queryParams.Add("count", lookCnt);
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildGiftsVO>(
			"api/guild/getchests.php", 
			queryParams, 
			getGuildGifts_completeHandler);
		}else
		{
        DServerConnection.instance.Post<GuildGiftsVO>(
            "gateway.php", 
            queryParams, 
            getGuildGifts_completeHandler);
		}
    }

    /// <summary>
    /// Before the notification, the static GuildChest is updated whenever the reply carries a
    /// config, so listeners that read GuildChest see the new one.
    /// </summary>
    public void getGuildGifts_completeHandler(GuildGiftsVO gvo) {
        if (gvo.success) {
			if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{
                if (gvo.guildGiftLevelConfig != null)
                {
                    GuildChest = gvo.guildGiftLevelConfig;
                }
				
				SendNotification("notification_open_guild_gift_page", gvo);
			}
        } else {
			
        }
    }

    /// <summary>
    /// 领取
    /// </summary>
    public void CollectChest(string id) {
        // Collects one chest by its id, posted to collectchest.php when the switch is on.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.collectChest");
        queryParams.Add("id", id);
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildChestItemsVO>(
	            "api/guild/collectchest.php", 
	            queryParams, 
	            CollectChest_complectHandler);
		}
		else
		{
        DServerConnection.instance.Post<GuildChestItemsVO>(
            "gateway.php", 
            queryParams, 
            CollectChest_complectHandler);
		}
    }

    /// <summary>
    /// Status 0 sends notification_leave_guild_success; otherwise the reply goes out with
    /// notification_collect_guild_gift.
    /// </summary>
    public void CollectChest_complectHandler(GuildChestItemsVO gvo) {
        if (gvo.success) {
			if(gvo.status == 0){
				SendNotification("notification_leave_guild_success");
			}else{

				SendNotification("notification_collect_guild_gift", gvo);
				
				
			}
        } else {
			
        }
    }

    /// <summary>
    /// test
    /// </summary>
    public void GuildGiftTest() {
        // Always posts to gateway.php and passes no completion handler.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.GuildGiftTest");

        DServerConnection.instance.Post<BaseVO>(
            "gateway.php", 
            queryParams);
    }

    public void OpenGuildWarEntrancePage() {
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.getChests");

        // Always posts to gateway.php, whatever GUILD_SERVICE_POST holds.
        DServerConnection.instance.Post<GuildWarEntrancePageVO>(
            "gateway.php", 
            queryParams,
            OpenGuildWarEntrancePage_complectHandler);
    }

    private void OpenGuildWarEntrancePage_complectHandler(GuildWarEntrancePageVO vo) {
    }

    /// <summary>
    /// guild war leaderboard
    /// </summary>
    public void lookupGuildWarLeaderboard(string prefix, string page, int count, int searchType = 5) {
        // searchType defaults to 5; the action and endpoint are shared with the guild search and
        // the leaderboard.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.lookupGuild");
        queryParams.Add("prefix", prefix);
        queryParams.Add("page", page);
        queryParams.Add("count", count.ToString());
        queryParams.Add("searchType", searchType.ToString());

		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildLookupVO>(
	            "api/guild/lookupguild.php", 
	            queryParams, 
	            lookupGuildWarLeaderboard_completedHandler);
		}
		else
		{
        DServerConnection.instance.Post<GuildLookupVO>(
            "gateway.php", 
            queryParams, 
            lookupGuildWarLeaderboard_completedHandler);
		}
    }

    /// <summary>
    /// Replies go to notification_guild_war_refresh_response, separate from the search and
    /// leaderboard notifications.
    /// </summary>
    protected void lookupGuildWarLeaderboard_completedHandler(GuildLookupVO gvo) {
        if (gvo.success) {
            SendNotification("notification_guild_war_refresh_response", gvo);
        } else {
        }
    }

    #region guild war

    public void GetGuildWarReward() {
        // Carries only the action; the reply type is GuildWarRewardVO.
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.getguildwarreward");
		
		if(GUILD_SERVICE_POST)
		{
			DServerConnection.instance.Post<GuildWarRewardVO>(
            "api/guild/getguildwarreward.php", 
            queryParams, 
            getguildwarreward_completedHandler);
		}
		else
		{
        DServerConnection.instance.Post<GuildWarRewardVO>(
            "gateway.php", 
            queryParams, 
            getguildwarreward_completedHandler);
		}
    }

    /// <summary>
    /// On success the reply is forwarded with notification_guild_war_reward_response.
    /// </summary>
    protected void getguildwarreward_completedHandler(GuildWarRewardVO vo) {
        if (vo.success) {
            SendNotification("notification_guild_war_reward_response", vo);
        } else {
        }
    }

    #endregion

    #region flag

    /// <summary>
    /// Always posts to api/guild/setflag.php, whatever GUILD_SERVICE_POST holds.
    /// </summary>
    public void SaveFlag(int flagId) {
        Dictionary<string, string> queryParams = new Dictionary<string, string>();
        queryParams.Add("action", "GuildService.setFlag");
        queryParams.Add("id", flagId.ToString());

        DServerConnection.instance.Post<BaseVO>(
            "api/guild/setflag.php", 
            queryParams, 
            (vo) => {
                // The lambda does not look at vo; it sends the flagId captured from the call, so
                // listeners get the id that was requested, not a value from the reply.
                SendNotification("module_save_guild_flag_ok", flagId);  
            });
    }

    #endregion
}
