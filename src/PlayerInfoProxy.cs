/*
 * Holds the signed-in player's PlayerInfo snapshot as a PureMVC proxy, and answers UI questions
 * from it: quest-mode locks, unlock levels, resource counts, stamina checks, card capacity and
 * monthly-card countdowns. Assigning `data` is the entry point for fresh server state; it queues
 * level-up and VIP events and stamps the local time that later countdowns subtract from. Server
 * actions (rename, point allocation, avatar, flag, daily rewards) post through DServerConnection
 * and report back only by sending notifications. The static helpers go through `_instance`, so the
 * proxy must be constructed before they are called.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Patterns;
using UnityEngine;

public class PlayerInfoProxy:Proxy
{
    public new const string NAME = "PlayerInfoProxy";
    /// <summary>
    /// Set by the constructor, so the most recently constructed proxy is the one every static
    /// helper reads.
    /// </summary>
    private static PlayerInfoProxy _instance;
    private PlayerInfo mData;
    /// <summary>
    /// Holds a snapshot that carried a level-up until LevelUpEventProcess sends it and clears it.
    /// </summary>
    private PlayerInfo levelUpEventData = null; 
    /// <summary>
    /// Stays true from a VIP level increase until VIPLevelUpOK clears it.
    /// </summary>
    private bool vipLevelup = false;

    /// <summary>
    /// Bit mask with one bit per QuestMode, read by the static IsQuestModeLocked.
    /// </summary>
    private int QuestModeLockedFlag = 0;
    private int cur_region = 0;
    private int cur_map = 1;

    private bool isDailyRewardActive = false;
    public bool IsDailyRewardActive { get { return isDailyRewardActive; } }

	/// <summary>
	/// Value of Time.realtimeSinceStartup when the card-full warning was last dismissed; 0 means no
	/// dismissal is active.
	/// </summary>
	private float LastCardFullWarningIgnoreTime = 0;


    public bool IsQuestModeLocked(QuestMode mode)
    {
        return IsQuestModeLocked(mode, QuestModeLockedFlag);
    }

    /// <summary>
    /// A set bit means the mode is open. For example, with flag 5 (binary 101) mode 0 tests bit 1
    /// and is open, while mode 1 tests bit 2, gets 0 and is locked.
    /// </summary>
    public static bool IsQuestModeLocked(QuestMode mode, int flag)
    {
        return (flag & (1 << (int)mode)) == 0;
    }

    public void UpdateQuestModeLockedFlag(int flag)
    {
        QuestModeLockedFlag = flag;
    }

    public void SetCurRegion(int cur_region)
    {
        this.cur_region = cur_region;
    }
    
    public int GetCurRegion()
    {
        return cur_region;
    }
    
    public void SetCurMap(int cur_map)
    {
        this.cur_map = cur_map;
    }
    
    public int GetCurMap()
    {
        return cur_map;
    }
    
    public static  PlayerInfoProxy Instance()
    {
        return _instance;
    }

    public PlayerInfoProxy():base(NAME)
    {
        _instance = this;
    }

    public PlayerInfo data
    {
        get { return mData; }
        // The level-up and VIP checks run before mData is replaced, so they compare against the
        // previous snapshot, and nothing is queued for the very first assignment.
        set {
            if (mData != null && value != null && value.levelup != null) {
                levelUpEventData = value;
                Hashtable paramHash = new Hashtable();
                // At this point `data` still returns the previous snapshot, so the logged uid and
                // VIP experience are the values before the update.
                paramHash["uid"] = PlayerInfoProxy.Instance().data.uid;
                paramHash["VIPxp"] = Mathf.FloorToInt(data.VIPEXP_RAW);
                FBEventLogger.logEvent("VIP_exp", 1, paramHash);
            }

            // mData.VIPLV is raised before the event call, and then the whole object is replaced
            // two lines below.
            if (mData != null && value != null && mData.VIPLV < value.VIPLV) {
                vipLevelup = true;
                mData.VIPLV = value.VIPLV;
                VIPLevelUpEventProcess();
            }

            ApplicationVO.playerId = value.uid;
            mData = value;
            // This timestamp is what the month-VIP countdowns subtract, to age the server's second
            // counts by the time passed since this assignment.
            mData.fixData.updateTime = Time.realtimeSinceStartup;
            // Recomputed on every assignment, so the flag follows whether the latest snapshot
            // contains newPlayerDaily.
            isDailyRewardActive = (mData.newPlayerDaily != null) ? true : false;
        }
    }

    public static int GetResetPointFunctionUnlockLevel()
    {
        return GetUnlockLevel(2);
    }

    public static bool IsResetPointFunctionUnlock()
    {
        return IsLevelUnlocked(2);
    }

    /// <summary>
    /// Returns the count of the first condition of the first entry whose unlockID matches. If there
    /// is no data or no match, it returns 1000, so IsLevelUnlocked stays false for any level below
    /// that.
    /// </summary>
    public static int GetUnlockLevel(int LockId) {
        PlayerInfo info = _instance.data;
        if (info != null && info.unlockData != null) {
            foreach (UnlockDataVO i in info.unlockData) {
                if (i != null && i.unlockID == LockId) {
                    if (i.conditions[0] != null) {
                        return i.conditions[0].count;
                    }
                }
            }
        }

        return 1000;
    }
    
    public static bool IsLevelUnlocked(int LockId) {
        PlayerInfo info = _instance.data;
        // Reads info.level without a null check, so this needs data to be assigned first.
        return (info.level >= GetUnlockLevel(LockId));
    }
    
    public float GetExpBarScale(PlayerInfo info = null) {
        PlayerInfo data = (info == null) ? mData : info;
        // Gives progress within the current level, capped at 1. For example, lastExp 100, nextExp
        // 300 and exp 250 give 150/200 = 0.75, and a zero span gives 1.
        return Mathf.Min(((data.nextExp - data.lastExp) == 0) ? 1f : ((data.exp - data.lastExp) * 1f / (data.nextExp - data.lastExp)), 1f);
    }

    public string GetExpStringDesc(PlayerInfo info = null) {
        PlayerInfo data = (info == null) ? mData : info;
        // Uses the same offsets as GetExpBarScale, so the example above prints "150/200".
        return (data.exp - data.lastExp).ToString() + "/" + (data.nextExp - data.lastExp).ToString();
    }

    public void PreUseGVGMaterial()
    {
        UseItemConfirmationVO useItemVO = new UseItemConfirmationVO(string.Empty, 10098, 1, true, null, UseItemConfirmationVO.UseItemType.NormalType);
        SendNotification("module_use_item_prompt", useItemVO);
    }
    
    /// <summary>
    /// Checks stamina for the current quest mode (nightmare or normal). When it is short, it
    /// prompts for a mode-specific item and returns false, and the caller should not go on with the
    /// action.
    /// </summary>
    public bool PreUseAP(int num) {
        int curAP = (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare) ? mData.curNAP : mData.curAP;

        if (curAP < num) {
            int itemId = (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare) ? 34 : 2;
            UseItemConfirmationVO useItemVO = new UseItemConfirmationVO(string.Empty, itemId, 1, true, null, UseItemConfirmationVO.UseItemType.NormalType);
            SendNotification("module_use_item_prompt", useItemVO);
            return false;
        }
        
        return true;
    }
    
    public bool PreUseBP(int num) {
        // Capacity is checked before the current value because an item refill cannot help when the
        // requested amount is above the maximum. In that case a text confirmation is shown instead
        // of an item prompt.
        int maxBP = (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare) ? mData.maxNBP : mData.maxBP;
        if (maxBP < num)
        {
            //超過容積
            string txt = DataStr.getString("deck.saveTip.exceed");
            ConfirmationVO confirmVO = new ConfirmationVO(txt,
                                                          "Tip",
                                                          (int)ConfirmationState.CONFIRMATION_OK,
                                                          null, false);
            SendNotification("showConfirmation", confirmVO);
            return false;
        }
        else
        {
            //容積還夠
            int curBP = (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare) ? mData.curNBP : mData.curBP;
            if (curBP < num)
            {
                //斷了
                int itemId = (PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare) ? 33 : 1;
                UseItemConfirmationVO useItemVO = new UseItemConfirmationVO(string.Empty, itemId, 1, true, null, UseItemConfirmationVO.UseItemType.NormalType);
                SendNotification("module_use_item_prompt", useItemVO);
                return false;
            }
        }

        //修改因擁有超過BP容積的上陣限制時按使用仍然發送戰鬥request失敗的bug


        return true;
    }

    /// <summary>
    /// Card and Jeton costs, like any other type, give 0. Item costs give the owned count, and 0
    /// when the item is not found.
    /// </summary>
    public int GetResoureByItemCost(ItemCost cost)
    {
        if (cost == null)
        {
            return 0;
        }
        
        int value = 0;
        switch (cost.type)
        {
        case ItemCostType.Normal:
            value = GetResourceByName(cost.costTag);
            break;
        case ItemCostType.Item:
            ItemVO itemVO = (ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy).FindItem(cost.costId);
            if (itemVO != null)
            {
                value = itemVO.itemCount;
            }
            break;
        case ItemCostType.Card:
            break;
        case ItemCostType.Jeton:
            break;
        }
        
        return value;
    }
        
    public int GetResourceByName(string name)
    {
        // Matching is case-insensitive, and "gems" adds the two gem pools together. Any other name
        // of the form "item:<id>", such as "item:15", reads that item's count; a name with a
        // non-numeric suffix gives 0.
        switch (name.ToLower())
        {
        case "gold":
            return mData.gold;
        case "gems":
            return mData.gems + mData.worldgems;
        case "fp":
        case "friendpoint":
            return mData.friendPoint;
        case "feat":
            return mData.feat;
        default:
            int value;
            if (name.IndexOf("item:") == 0 && int.TryParse(name.Substring("item:".Length), out value))
            {
                ItemProxy itemProxy = (ApplicationFacade.Instance.RetrieveProxy("ItemProxy") as ItemProxy);
                if (itemProxy != null)
                {
                    ItemVO item = itemProxy.FindItem(value);
                    if (item != null)
                    {
                        return item.itemCount;
                    }
                }
            }
            return 0;
        }
    }

    public bool HaveEnoughGems(int count, bool needShowPayment = false)
    {
        // Compares against the combined gem total, and opens the gem shop only when the player is
        // short and the caller asked for it.
        bool isEnough = GetResourceByName("gems") >= count;
        if(!isEnough && needShowPayment)
        {
            SendNotification("module_buy_gems");
        }
        return isEnough;
    }

    public void ChangeName(string name) {
        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "UserService.changeName");
        paramsHash.Add("name", name);

        // GAME_SERVICE_POST chooses a dedicated endpoint or the shared gateway. The parameters,
        // including the action name, are sent either way.
        if (ApplicationProxy.GAME_SERVICE_POST) {
            DServerConnection.instance.Post<BaseVO>("api/user/changename.php", paramsHash, ChangeNameCallBack);
        } else {
            DServerConnection.instance.Post<BaseVO>("gateway.php", paramsHash, ChangeNameCallBack);
        }
    }

    public void ChangeNameCallBack(BaseVO data) {
        // Both branches trigger a refresh. On failure a message is also shown, looked up by
        // "error." plus the server's error code.
        if (data.success) {
            SendNotification("player_info_refresh");
        } else {
            SendNotification("player_info_refresh");
            ConfirmationVO confirmVO = new ConfirmationVO(DataStr.getString("error." + data.code),
                                                          "Tip",
                                                          (int)ConfirmationState.CONFIRMATION_OK,
                                                           null, false);
            SendNotification("showConfirmation", confirmVO);
        }
    }

    public void GetOtherPlayerInfo(string uid, int serverId = -1) {
        // -1 means the player's own server, taken from the current snapshot's worldId.
        if (serverId == -1) {
            serverId = PlayerInfoProxy.GetPlayerInfo().worldId;
        }

        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "UserService.getOtherInfo");
        paramsHash.Add("other", uid);
        paramsHash.Add("serverId", serverId.ToString());
        if(ApplicationProxy.GAME_SERVICE_POST)
        {
            DServerConnection.instance.Post<OtherInfoVO>("api/user/getotherinfo.php", paramsHash, GetOtherPlayerInfoCallBack);
        }
        else
        {
            DServerConnection.instance.Post<OtherInfoVO>("gateway.php", paramsHash, GetOtherPlayerInfoCallBack);
        }
    }

    public void GetOtherPlayerInfoCallBack(OtherInfoVO vo) {
        SendNotification("module_player_info_other", vo);
    }

    public void ResetPoint() {
        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "UserService.reAllocatePoints");

        if (ApplicationProxy.GAME_SERVICE_POST) {
            DServerConnection.instance.Post<ResetPointVO>("api/user/reallocatepoints.php", paramsHash, ResetPointCallBack);
        } else {
            DServerConnection.instance.Post<ResetPointVO>("gateway.php", paramsHash, ResetPointCallBack);
        }
    }

    public void ResetPointCallBack(ResetPointVO vo) {
        // A failed reset sends no notification at all.
        if (vo.success) {
            SendNotification("module_player_point_reset_ok", vo);
        }
    }

    public void addPoints(int ap, int bp) {
        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "UserService.allocatePoints");
        paramsHash.Add("AP", ap.ToString());
        paramsHash.Add("BP", bp.ToString());

        if (ApplicationProxy.GAME_SERVICE_POST) {
            DServerConnection.instance.Post<BaseVO>("api/user/allocatepoints.php", paramsHash, SavePointsCallBack);
        } else {
            DServerConnection.instance.Post<BaseVO>("gateway.php", paramsHash, SavePointsCallBack);
        }
    }

    public void SavePointsCallBack(BaseVO vo) {
        SendNotification("player_info_refresh");
    }

   
    /// <summary>
    /// Retrieves the proxy through the facade registry by NAME. It returns null only when no proxy
    /// has been constructed yet.
    /// </summary>
    public static PlayerInfo GetPlayerInfo() {
        PlayerInfo info = null;
        if (_instance != null) {
            info = ((PlayerInfoProxy)(_instance.Facade.RetrieveProxy(PlayerInfoProxy.NAME))).data;
        }

        return info;
    }

    /// <summary>
    /// Consumes the queued snapshot once. It returns true when a level-up animation was requested,
    /// so calling it again returns false until the next level-up assignment.
    /// </summary>
    public bool LevelUpEventProcess() {
        if (levelUpEventData != null) {
            SendNotification("module_level_up_anim", levelUpEventData);
            levelUpEventData = null;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Because the flag is cleared only by VIPLevelUpOK, each call before that resends both
    /// notifications.
    /// </summary>
    public void VIPLevelUpEventProcess() {
        if (vipLevelup) {
            SendNotification("notification_vip_level_up", true);
            SendNotification("module_vip_level_up_anim");
        }
    }

    public void VIPLevelUpOK() {
        vipLevelup = false;
    }

    /// <summary>
    /// Any type other than "AP" or "BP" is never reported as full.
    /// </summary>
    public bool IsItemFull(string type) {
        switch (type) {
            case "AP":           
                return mData.curAP >= mData.maxAP;
            case "BP":
                return mData.curBP >= mData.maxBP;
            default:
                return false;
        }
    }

    public string GetItemFullStringKey(string type) {
        switch (type) {
            case "AP":
                return "chrome.stamina.confirmation"; 
            case "BP":
                return "chrome.mana.confirmation"; 
            default:
                return type + " miss string of full!";
        }
    }

	/// <summary>
	/// Uses a strict comparison. For example, with 98 of 100 cards, adding 2 gives 100 and is not
	/// full, while adding 3 gives 101 and is full.
	/// </summary>
	private bool IsCardFull(int addCardNum = 0)
	{
        return mData.curCard + addCardNum > mData.maxCard;
	}
    
	private bool IsCardFullWarningIgnored()
	{
        if (LastCardFullWarningIgnoreTime <= 0)
		{
            return false;
		}
        // A dismissal suppresses ignorable warnings for 180 seconds of real time.
        return Time.realtimeSinceStartup - LastCardFullWarningIgnoreTime < 180f;
	}
    
    public void StartCardFullWarningIgnore()
    {
        LastCardFullWarningIgnoreTime = Time.realtimeSinceStartup;
    }
    
    public void ResetCardFullWarningTimer()
    {
        LastCardFullWarningIgnoreTime = 0;
    }
    
	/// <summary>
	/// Returns true only when the cards would overflow and, for an ignorable warning, no dismissal
	/// window is active. Passing false for bCanBeIgnored makes it skip the window.
	/// </summary>
	public bool WarnCardFull(bool bCanBeIgnored, int addCardNum = 0)
	{
		bool isOn = true;
		if (!isOn)
			return false;

        if (!IsCardFull(addCardNum))
            return false;

        if (bCanBeIgnored && IsCardFullWarningIgnored())
            return false;

		return true;
	}

    /// <summary>
    /// Returns -1 when there is no data or no days are left on the month card, and 0 when the daily
    /// gift is ready. Otherwise it returns the server countdown minus local elapsed time; for
    /// example, 3600 s after 600 s gives 3000.
    /// </summary>
    public int SecondsLeftByMonthVIPCollect() {
        PlayerInfo info = _instance.data;
        if (info == null) {
            return -1;
        }

        if (DaysLeftByMonthVIP() <= 0) {
            return -1;
        }

        if (info.monthDailyGiftSec <= 0) {
            return 0;
        }

        // Clamped at 0 so that elapsed time is never negative.
        float realSec = Mathf.Max(Time.realtimeSinceStartup - info.fixData.updateTime, 0f);
        return Mathf.Max(info.monthDailyGiftSec - (int)realSec, 0);
    }
    
    public int SecondsLeftByMonthVIP() {
        PlayerInfo info = _instance.data;
        if (info == null) {
            return 0;
        }
        float realSec = Mathf.Max(Time.realtimeSinceStartup - info.fixData.updateTime, 0f);
        return Mathf.Max(info.monthEndSec - (int)realSec, 0);
    }

    public int DaysLeftByMonthVIP(bool calElapseTime = true) {
        PlayerInfo info = _instance.data;
        if (info == null) {
            return 0;
        }
        float realSec = calElapseTime ? Mathf.Max(Time.realtimeSinceStartup - info.fixData.updateTime, 0f) : 0;
        if (info.monthEndSec - (int)realSec <= 0) {
            return 0;
        }
        // Rounds down while a gift countdown is still running and rounds up once it has run out.
        // For example, 176400 s left gives 2 days in the first case and 3 days in the second.
        return (info.monthDailyGiftSec - (int)realSec > 0) ? Mathf.FloorToInt((info.monthEndSec - (int)realSec) / 86400f) : Mathf.CeilToInt((info.monthEndSec - (int)realSec) / 86400f);
    }

    public bool CanBuyMonthVIP() {
        PlayerInfo info = _instance.data;
        if (info == null) {
            return false;
        }

        // num1 from the game data is used as the day threshold for buying again.
        GDS_MonthlyCard cardGDS = GDSProxy.Instance.gdsVO.monthCard;
        if (cardGDS == null) {
            return false;    
        }
        // 因為day by day 會算無條件進位 例如(1s/86400<1) 剛好到抽獎結束時間
        // Buffer 5分鐘讓時間到 另外還有緩衝時間所以大部分再回到這邊會是購買狀態 但是糖果和時間則會立即到零
        bool calElapseTime = (info.monthEndSec < 86400 * cardGDS.num1 + 5 * 60);
        // Buying is allowed once the days left reach the threshold. When monthEndSec is still
        // above the threshold plus 300 s, elapsed time is ignored, so the check uses the server
        // value as received.
        return DaysLeftByMonthVIP(calElapseTime) <= cardGDS.num1;
    }

    public void ColloctGemsByMonthVIP() {
        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "GameService.drawMonthCardDailyGift");
        // Posts to the gateway only, and notifies only on success.
        DServerConnection.instance.Post<BaseVO>("gateway.php", paramsHash,
            (vo) => {
                if (vo.success)
                    SendNotification("MonthCard_Colloect_Finish");
            });
    }

    public int GetCurDayByDailyReward()
    {
        PlayerInfo info = _instance.data;
        if (info == null || info.newPlayerDaily == null)
        {
            return -1;
        }
        // Zero or negative counts are returned as they are. Otherwise the value is reduced by one
        // when today's reward has already been drawn; for example, gotDays 3 with isGotToday 1
        // gives 2.
        int gotDays = info.newPlayerDaily.gotDays;
        if (gotDays <= 0)
        {
            return gotDays;
        }
        return IsDrawnCurDailyReward() ? gotDays - 1 : gotDays;
    }

    public bool IsDrawnCurDailyReward()
    {
        PlayerInfo info = _instance.data;
        // Missing daily data counts as already drawn, so callers do not offer a draw. Any nonzero
        // isGotToday also counts as drawn.
        return (info == null || info.newPlayerDaily == null) ? true : (info.newPlayerDaily.isGotToday == 0) ? false : true;
    }

    public void DrawDailyReward()
    {
        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "GameService.drawNewPlayerDailyReward");
        DServerConnection.instance.Post<BaseVO>("gateway.php", paramsHash,
                                                (vo) => {
            if (vo.success)
                SendNotification("daily_reward_draw_finish");
        });
    }


    public void CheckQuestionnarie(bool first = false)
    {
        // Reads data without a null check, so this needs a snapshot to be assigned.
        if (data.isSurvey)
        {
            SendNotification("module_question", first);
        }
    }

    public void GetPhotosInfo() {
        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "AvatarService.getAvatarInfo");
        DServerConnection.instance.Post<PhotosInfoVO>("api/avatar/getavatar.php", paramsHash,
            vo =>
            {
                // Two passes make a stable split: unlocked avatars come first and locked ones
                // follow, each group in server order.
                List<PhotoInfo> unlocked = new List<PhotoInfo>();
                for (int i = 0 ; i < vo.avatar.Length ; i++)
                {
                    if (vo.avatar[i].status)
                        unlocked.Add(vo.avatar[i]);
                }
                for (int i = 0 ; i < vo.avatar.Length ; i++)
                {
                    if (!vo.avatar[i].status)
                        unlocked.Add(vo.avatar[i]);
                }
                vo.avatar = unlocked.ToArray();
                SendNotification("module_photos", vo);
            });
    }

    public void SavePhoto(int id) {
        Dictionary<string, string> paramsHash = new Dictionary<string, string>();
        paramsHash.Add("action", "AvatarService.setAvatarCard");
        paramsHash.Add("id", id.ToString());
        DServerConnection.instance.Post<BaseVO>("api/avatar/setavatar.php", paramsHash,
            vo => {
                SendNotification("module_save_photo_ok");
            });
    }

	public void SaveFlag(int flagId) {
		Dictionary<string, string> paramsHash = new Dictionary<string, string>();
		paramsHash.Add("action", "FlagService.setFlag");
		paramsHash.Add("id", flagId.ToString());
		DServerConnection.instance.Post<BaseVO>("api/flag/setflag.php", paramsHash,
			vo => {
				SendNotification("module_save_player_flag_ok");
			});
	}

    public int GetVipLevel()
    {
        int crtVipLevel = 0;
        // Returns 0 when the feature flag is off or the VIP time has run out, even if VIPLV is
        // higher.
        if (ApplicationVO.IsFeatureOn(105))
        {
            PlayerInfo data = GetPlayerInfo();
            if(data.VIPLeftSecs > 0)
            {
                crtVipLevel = data.VIPLV;
            }
        }
        return crtVipLevel;
    }

    /// <summary>
    /// Gives -1 when no snapshot has been assigned yet.
    /// </summary>
    public int PlayerLevel
    {
        get
        {
            if(data != null)
            {
                return data.level;
            }
            return -1;
        }
    }
}
