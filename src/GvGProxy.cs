/*
 * Client side of the guild-versus-guild features. Most public methods build a form holding an
 * action and its parameters, post it through DServerConnection to a PHP endpoint, and have a
 * private handler turn a successful reply into a PureMVC notification for the views. A few replies
 * are also kept as state: the base info in BaseVO, the battleground in BattleGroundVO, and the
 * last versus rival in VersusRivalUID, which the failure handlers report. When bFakeData is set,
 * the battle building info, upgrade and donate requests skip the network and hand a locally built
 * reply to the same handlers. When the FTE server is enabled, some battle replies get their class
 * fields overwritten with fteSelectClass and fteEnemyClass.
 */
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System;
using System.Collections.Generic;

public class GvGProxy : Proxy
{
	/// <summary>
	/// Key under which the facade registers and retrieves this proxy; `new` hides the base
	/// Proxy.NAME.
	/// </summary>
	public new const string NAME = "GvGProxy";

    /** what GetBattleGroundData asks for: the whole battleground to show it (0 only refreshes it) */
    public enum BattleGroundFiledShowType { FIELD_VIEWER = 1 }

    /// <summary>
    /// Rival uid from the latest GvGEnterVersusPlayer call; both failure handlers send it,
    /// including the one for GvGBattle, which does not update it.
    /// </summary>
    private string VersusRivalUID = string.Empty;
    /// <summary>
    /// When true, GetBattleBuildingInfo, EnterBuildingUpgrade, EnterDonate and Donate build a reply
    /// locally and call their completion handler directly instead of posting.
    /// </summary>
    private bool bFakeData = false;

    /// <summary>
    /// Class values written into battle replies; the shown code reads them only when
    /// DServerConnection.enableFTEServer is true.
    /// </summary>
    public int fteSelectClass = 0;
    public int fteEnemyClass = 0;
    
    // Base.
    private GvGEnterBaseVO baseVO = null;
    /// <summary>
    /// Set by GetGvGBaseComplteHandler only after a successful base reply, and null until then.
    /// </summary>
    public GvGEnterBaseVO BaseVO { get { return baseVO; } }

    private GvGBattleGroundVO battleGroundVO = null;
    /// <summary>
    /// Last successful battleground reply from either the full request or the refresh request of
    /// GetBattleGroundData, and null until one arrives.
    /// </summary>
    public GvGBattleGroundVO BattleGroundVO { get { return battleGroundVO; } }

    public GvGProxy() : base(NAME)
    {
    }

	/// <summary>
	/// Values under 1000, negatives included, are printed unchanged; larger ones are divided by
	/// 1000, rounded to one decimal and given a k suffix, so 1234 gives 1.2k and 1000 gives 1k.
	/// Math.Round sends midpoints to the even digit, so 1250 gives 1.2k, and 999999 rounds up to
	/// 1000k.
	/// </summary>
	public static string wrapThousandsNum(int num)
	{
		if (num < 1000)
		{
			return num.ToString();
		}

		return ((float)Math.Round((double)(num / 1000f), 1)) + "k";
	}

	//进入GvG基地请求
	public void EnterGvGBase()
	{
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GuildBaseService.getGuildBaseInfo");

        CompleteCallBack<GvGEnterBaseVO> successCB = GetGvGBaseComplteHandler;
        // Only a success callback is passed and the failure callback is null, so nothing in this
        // proxy reacts to a failed request.
        DServerConnection.instance.Post<GvGEnterBaseVO>("api/guildbase/getguildbaseinfo.php", fields, successCB, null);

    }

    //建筑移动
    public void MoveBuildings(GvGMoveBuildingVO[] vo)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        string buildings = string.Empty;
        // Each building string is followed by a comma, so buildings a and b give a,b, with a
        // trailing comma, and an empty array sends an empty baseInfo.
        foreach (var item in vo)
        {
            buildings += item.ToString() + ",";
        }

        fields.Add("action", "GuildBaseService.saveBase");
        fields.Add("baseInfo", buildings);
        fields.Add("ignoreRetry", "true");

        // No callbacks are passed: the save goes out with ignoreRetry set and its reply is not
        // read here.
        DServerConnection.instance.Post<BaseVO>("api/guildbase/savebase.php", fields, null, null);
    }

    private void GetGvGBaseComplteHandler(GvGEnterBaseVO GvGBase)
    {
        // As in the other handlers here, an unsuccessful reply is dropped without any
        // notification.
        if (GvGBase.success)
        {
            // Prefabs are loaded and the notification is sent before baseVO is assigned, so a
            // listener reading BaseVO while handling module_gvgBase still sees the previous value.
            MainContainer._instance.loadGvGPrefabs();
			this.SendNotification("module_gvgBase", GvGBase);
            baseVO = GvGBase;
        }
    }

    /*******Building Info******/
    public void GetBuildingInfo(int buildId)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GuildBaseService.getBuildInfo");
        fields.Add("buildId", buildId.ToString());
        CompleteCallBack<GvGBuildingDetailVO> successCB = GetBuildingInfoComplteHandler;
        DServerConnection.instance.Post<GvGBuildingDetailVO>("api/guildbase/getbuildinfo.php", fields, successCB, null);
    }

    private void GetBuildingInfoComplteHandler(GvGBuildingDetailVO building)
    {
        if (building.success)
        {
            // The Normal state sets this detail apart from the BattleSelf and BattleOpponent
            // states that the battle handler assigns to the same type.
            building.buildInfo.state = GvGBuildingDetailState.Normal;
            this.SendNotification("module_gvgBuildingInfo", building.buildInfo);
        }
    }

    // Building Info
    public void GetBattleBuildingInfo(int buildId, bool IsPlayerSide)
    {
        // Fake reply: four attack slots with uids 90 to 93, four defend slots with uids 80 to 83,
        // an empty health pack out of a maximum of five, and type 2, passed straight to the
        // handler.
        if (bFakeData == true)
        {
            GvGBuildingDetailVO fakevo = new GvGBuildingDetailVO();
            fakevo.success = true;
            fakevo.buildInfo = new GvGBuildingDetail();
            fakevo.buildInfo.attackSlot = new GvGPlayerInfoVO[4];
            fakevo.buildInfo.defendSlot = new GvGPlayerInfoVO[4];
            for (int i = 0; i < 4; i++)
            {
                fakevo.buildInfo.attackSlot[i] = new GvGPlayerInfoVO();
                fakevo.buildInfo.attackSlot[i].uid = 90 + i;
                fakevo.buildInfo.defendSlot[i] = new GvGPlayerInfoVO();
                fakevo.buildInfo.defendSlot[i].uid = 80 + i;
            }
            fakevo.buildInfo.healthPack = new GvGHealthPack();
            fakevo.buildInfo.healthPack.healthPackNum = 0;
            fakevo.buildInfo.healthPack.healthPackMaxNum = 5;
            fakevo.buildInfo.healthPack.healthPackTimeInterval = 20;
            fakevo.buildInfo.healthPack.timeBucket = 5;
            fakevo.buildInfo.type = 2;
            GetBattleBuildingInfoComplteHandler(fakevo);
        }
        else
        {

            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("action", "GuildBaseService.getWarBuildInfo");
            fields.Add("buildId", buildId.ToString());
            // Status 0 asks for the player's own side and 1 for the opponent's.
            fields.Add("status", IsPlayerSide ? "0" : "1");
            CompleteCallBack<GvGBuildingDetailVO> successCB = GetBattleBuildingInfoComplteHandler;
            DServerConnection.instance.Post<GvGBuildingDetailVO>("api/guildbase/getwarbuildinfo.php", fields, successCB, null);
        }
    }

    private void GetBattleBuildingInfoComplteHandler(GvGBuildingDetailVO building)
    {
        if (building.success)
        {
            // The state comes from the status echoed in the reply: 0 gives BattleSelf and any
            // other value gives BattleOpponent.
            building.buildInfo.state = building.buildInfo.status == 0 ? GvGBuildingDetailState.BattleSelf : GvGBuildingDetailState.BattleOpponent;
            this.SendNotification("module_gvgBattleBuildingInfo", building.buildInfo);
        }
    }

    // use health
    public void UseHealthPack()
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GVGService.useHealthPack");
        CompleteCallBack<GvGUseHealthPackVO> successCB = UseHealthPackComplteHandler;
        DServerConnection.instance.Post<GvGUseHealthPackVO>("api/gvg/usehealthpack.php", fields, successCB, null);
    }
    private void UseHealthPackComplteHandler(GvGUseHealthPackVO building)
    {
        if (building.success)
        {
            this.SendNotification("notification_gvgUseHealthPack", building);
        }
    }
    /*******UpgradeInfo*******/
    //进入基地升级请求
    public void EnterBuildingUpgrade(int bid)
    {
        if (bFakeData == true)
        {
            // Fake reply: ten upgrade entries, each with donating enabled, plus an empty building
            // detail.
            GvGEnterBuildingUpgardeVO vo = new GvGEnterBuildingUpgardeVO();
            vo.success = true;
            vo.upgrades = new GvGUpgradeItemInfo[10];
            vo.buildInfo = new GvGBuildingDetail();
            for (int i = 0; i < 10; i++)
            {
                vo.upgrades[i] = new GvGUpgradeItemInfo();
                vo.upgrades[i].enabledonatetag = true;
            }
            EnterBuildingUpgradeComplteHandler(vo);
        }
        else
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("action", "DonateService.getUpgrades");
            fields.Add("buildId", bid.ToString());

            CompleteCallBack<GvGEnterBuildingUpgardeVO> successCB = EnterBuildingUpgradeComplteHandler;
            DServerConnection.instance.Post<GvGEnterBuildingUpgardeVO>("api/donate/getupgrades.php", fields, successCB, null);
        }
    }

    private void EnterBuildingUpgradeComplteHandler(GvGEnterBuildingUpgardeVO upgradeVO)
    {
        if (upgradeVO.success)
        {
            this.SendNotification("module_gvgBaseUpgrade", upgradeVO);
        }
    }

    //进入捐赠请求
    public void EnterDonate(int buildingID, int donateId)
    {
        if (bFakeData == true)
        {
            // Fake reply: three items with counts of 230 times 3, 4 and 5 (690, 920, 1150),
            // donated amounts of 3000, 4000 and 5000 and subtypes 0 to 2, plus fixed gold figures.
            GvGEnterDonate vo = new GvGEnterDonate();
            vo.success = true;
            vo.donate = new GvGDonateVO();
            vo.donate.items = new GvGDonateItemVO[3];
            for (int i = 0; i < 3; i++)
            {
                vo.donate.items[i] = new GvGDonateItemVO();
                vo.donate.items[i].count = 230 * (i + 3);
                vo.donate.items[i].donated = 1000 * (i + 3);
                vo.donate.items[i].extra = new RewardItemVO();
                vo.donate.items[i].extra.type = 1;
                vo.donate.items[i].extra.subtype = i;
            }
            vo.donate.gold = 14544;
            vo.donate.goldDonated = 100;
            EnterDonateComplteHandler(vo);
        }
        else
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            fields.Add("action", "DonateService.getOneUpgrade");
            fields.Add("buildId", buildingID.ToString());
            fields.Add("donateId", donateId.ToString());
            CompleteCallBack<GvGEnterDonate> successCB = EnterDonateComplteHandler;
            DServerConnection.instance.Post<GvGEnterDonate>("api/donate/getoneupgrade.php", fields, successCB, null);
        }
    }

    private void EnterDonateComplteHandler(GvGEnterDonate vo)
    {
        if (vo.success)
        {
            this.SendNotification("module_gvgDonate", vo);
        }
    }

    // 捐赠提交
    public void Donate(List<GvGDonateItem> itemList, int buildingID, int donateId)
    {
        if (bFakeData == true)
        {
            // Builds the same fake reply as EnterDonate, but sends it to the donate-submit handler
            // instead.
            GvGEnterDonate vo = new GvGEnterDonate();
            vo.success = true;
            vo.donate = new GvGDonateVO();
            vo.donate.items = new GvGDonateItemVO[3];
            for (int i = 0; i < 3; i++)
            {
                vo.donate.items[i] = new GvGDonateItemVO();
                vo.donate.items[i].count = 230 * (i + 3);
                vo.donate.items[i].donated = 1000 * (i + 3);
                vo.donate.items[i].extra = new RewardItemVO();
                vo.donate.items[i].extra.type = 1;
                vo.donate.items[i].extra.subtype = i;
            }
            vo.donate.gold = 14544;
            vo.donate.goldDonated = 100;
            DonateComplteHandler(vo);
        }
        else
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            string materials  = string.Empty;
            int index = 0;
            bool allEmpty = true;
            // Only entries with a positive count are sent. Type 1 materials are joined as
            // subtype:count separated by commas, so subtypes 0 and 2 with counts 5 and 10 give
            // 0:5,2:10. A type 3 subtype 4 entry becomes the separate gold field, and any other
            // type is ignored.
            foreach (var item in itemList)
            {
                // The typed text is parsed here; text that is not an integer makes Convert.ToInt32
                // throw before any request is sent.
                int count = Convert.ToInt32(item.inputCount.text);
                if (count > 0)
                {
                    if (item.itemVO.extra.type == 1)
                    {
                        // index counts the materials already written, so only the first one goes
                        // in without a leading comma.
                        if (index == 0)
                        {
                            materials += item.itemVO.extra.subtype.ToString() + ":" + count.ToString();
                        }
                        else
                        {
                            materials += "," + item.itemVO.extra.subtype.ToString() + ":" + count.ToString();
                        }
                        index++;
                        allEmpty = false;
                    }
                    else if (item.itemVO.extra.type == 3 && item.itemVO.extra.subtype == 4)
                    {
                        // A second gold entry would make Add throw, since the key would already
                        // exist.
                        fields.Add("gold", count.ToString());
                        allEmpty = false;
                    }
                }
            }
            // When nothing positive is entered, no request and no notification are sent. A
            // gold-only donation still goes through, with an empty items string.
            if (allEmpty == true)
            {
                return;
            }
            fields.Add("action", "DonateService.doDonate");
            fields.Add("items", materials);
            fields.Add("buildId", buildingID.ToString());
            fields.Add("donateId", donateId.ToString());
            CompleteCallBack<GvGEnterDonate> successCB = DonateComplteHandler;
            DServerConnection.instance.Post<GvGEnterDonate>("api/donate/dodonate.php", fields, successCB, null);
        }
    }

    private void DonateComplteHandler(GvGEnterDonate vo)
    {
        if (vo.success)
        {
            this.SendNotification("notification_gvgDonate", vo);
        }
    }

    public void EnterSelectTime()
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GuildService.getGVGTimeinfo");
        CompleteCallBack<GvGGetTimeVO> successCB = EnterSelectTimeComplteHandler;
        DServerConnection.instance.Post<GvGGetTimeVO>("api/guild/getgvgtimeinfo.php", fields, successCB, null);
    }

    private void EnterSelectTimeComplteHandler(GvGGetTimeVO vo)
    {
        if (vo.success)
        {
            this.SendNotification("module_gvgSelectTime", vo);
        }
    }

    /// <summary>
    /// itemId is sent unchanged as timeId; the reply has the same type as in EnterSelectTime but
    /// raises a different notification.
    /// </summary>
    public void SelectTime(string itemId)
     {
         Dictionary<string, string> fields = new Dictionary<string, string>();
         fields.Add("action", "GuildService.selectGVGTime");
         fields.Add("timeId", itemId);
         CompleteCallBack<GvGGetTimeVO> successCB = SelectTimeComplteHandler;
         DServerConnection.instance.Post<GvGGetTimeVO>("api/guild/selectgvgtime.php", fields, successCB, null);
     }

    private void SelectTimeComplteHandler(GvGGetTimeVO vo)
    {
        if (vo.success)
        {
            this.SendNotification("notification_gvgSelectTime", vo);
        }
    }

    /*******  Adjust Building Slot *******/
    public void AdjustBuildingPlayers(int index, int playerId, bool isAttack, bool isAdd)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GuildBaseService.playerIntoBuild");
        fields.Add("index", index.ToString());
        fields.Add("playerId", playerId.ToString());
        // Both flags are sent as strings: slotType is 0 for attack and 1 for defence, and status
        // is 0 to add the player and 1 to remove.
        fields.Add("slotType", isAttack ? "0" : "1");
        fields.Add("status", isAdd ? "0" : "1");
        CompleteCallBack<GvGBuildingDetailVO> successCB = AdjustBuildingPlayersHandler;
        DServerConnection.instance.Post<GvGBuildingDetailVO>("api/guildbase/playerintobuild.php", fields, successCB, null);
    }

    private void AdjustBuildingPlayersHandler(GvGBuildingDetailVO vo)
    {
        if (vo.success)
        {
            vo.buildInfo.state = GvGBuildingDetailState.Normal;
            this.SendNotification("module_gvg_buildadjust", vo.buildInfo);
        }
    }

    /*******  battle result *******/
    public void GetGvGBattleResult(bool bIsFighting, bool isAutoPopup = false)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GuildService.getGVGResult");
        // mid is 1 while the battle is still being fought and 0 otherwise.
        fields.Add("mid", (bIsFighting ? "1" : "0"));
        DServerConnection.instance.Post<GVGBattleResultVO>("api/guild/getgvgresult.php", fields, (e) =>
        {
            // The reply gets no success check here; any reply with a result first raises
            // gvg_battle_finished.
            if (e.result != null)
            {
                ApplicationFacade.Instance.SendNotification("gvg_battle_finished", e.result);
                // When isAutoPopup is set, a result view opens only if either side has at least
                // one honour, so an automatic call with both honour arrays empty raises only
                // gvg_battle_finished. Manual calls always open a view.
                if (!isAutoPopup || 
                    ((e.result.myself != null && e.result.myself.honours != null && e.result.myself.honours.Length > 0) ||
                    (e.result.enemy != null && e.result.enemy.honours != null && e.result.enemy.honours.Length > 0)))
                {
                    // A win value of -1 selects the mid-battle result view, and any other value
                    // selects the final result view.
                    if (e.result.win == -1)
                    {
                        ApplicationFacade.Instance.SendNotification("module_gvg_mid_battle_result", e.result);
                    } 
                    else
                    {
                        ApplicationFacade.Instance.SendNotification("module_gvg_battle_result", e.result);
                    }
                }
            }
        }, null);
    }

    /*******Battle part information********/
    public void GvGEnterVersusPlayer (params object[] args)
    {
        // This method and its arguments are stored in VersusAnimMediator's static fields before
        // the request is built.
        VersusAnimMediator.RequestAction = GvGEnterVersusPlayer;
        VersusAnimMediator.args = args;
        // args must hold at least one element, whose ToString is the rival uid; an empty array
        // throws here.
        string uid = args[0].ToString();

        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GVGService.getVSInfo");
        fields.Add("rival", uid);
        // Kept for OnEnterVersusFailed and GvGBattleErrorHandler, which report it.
        VersusRivalUID = uid;
		DServerConnection.instance.Post<VersusVO>("api/gvg/vs.php", fields, OnEnterVersusCallBack, OnEnterVersusFailed);
    }

    public void OnEnterVersusCallBack(VersusVO data)
    {
        // The reply is used without a success check: isGlobal is cleared and, on the FTE server,
        // gvgVSInfo is forced to 1 before the view is notified.
        data.isGlobal = false;
        if (DServerConnection.enableFTEServer == true)
        {
            data.gvgVSInfo = 1;
        }
        this.SendNotification("module_versus_anim", data);
    }

    private bool OnEnterVersusFailed(object data)
    {
        // The code stays 0 unless the failure data is a BaseVO; the notification carries the code
        // and the rival uid as a two-string array.
        int code = 0;
        if (data != null)
        {
            BaseVO baseVO = data as BaseVO;
            if (baseVO != null)
            {
                code = baseVO.code;
            }
        }
        string[] arr = new string[] { code.ToString(), VersusRivalUID };
        SendNotification("getGvGBattleInfoFaild", arr);

        return false;
    }
    // BUildign battle Info
    public void GvGBattle(string rival, int deckId)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GVGService.battle");
        fields.Add("rival", rival);
        fields.Add("deckId", deckId.ToString());
        DServerConnection.instance.Post<GVGBattleInfoVO>("api/gvg/battle.php", fields, GvGBattleComplteHandler, GvGBattleErrorHandler);
    }

    private bool GvGBattleErrorHandler(object data)
    {
        // Reports VersusRivalUID, set by the last GvGEnterVersusPlayer, rather than the rival
        // passed to GvGBattle.
        SendNotification("getGvGBattleFaild", VersusRivalUID);
        return false;
    }

    private void GvGBattleComplteHandler(GVGBattleInfoVO vo)
    {
        // On the FTE server the class fields are overwritten on both the battle and the attack
        // result, with gvgBattle created when the reply has none; vo.battle and vo.attackResult
        // must be present.
        if (DServerConnection.enableFTEServer == true)
        {
            if (vo.battle.gvgBattle == null)
            {
                vo.battle.gvgBattle = new GvGVersusVO();
            }
            vo.battle.gvgBattle.selfClass = fteSelectClass;
            vo.battle.gvgBattle.rivalClass = fteEnemyClass;
            vo.attackResult.ownClass = fteSelectClass;
            vo.attackResult.enemyClass = fteEnemyClass;
        }
        SendNotification("getGvGBattleInfoOk", vo);
    }

    /*******  Adjust Building Slot *******/
    public void GvGGetGuildMemebers(int index, int slotType)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GuildBaseService.getGuildMembers");
        fields.Add("index", index.ToString());
        fields.Add("slotType", slotType.ToString());
        DServerConnection.instance.Post<GvGEditMembersVO>("api/guildbase/getguildmembers.php", fields, GvGGetGuildMembersComplteHandler, null);
    }

    private void GvGGetGuildMembersComplteHandler(GvGEditMembersVO vo)
    {
        if (vo.success)
        {
            SendNotification("module_gvg_editmembers", vo);
        }
    }

    /// <summary>
    /// CompletedData is sent as given. A nonzero value, such as
    /// BattleGroundFiledShowType.FIELD_VIEWER (1), asks for the full data with normal retries,
    /// while 0 sends a refresh flagged ignoreRetry. Each branch has its own handler and
    /// notification, but both store the reply in battleGroundVO.
    /// </summary>
    public void GetBattleGroundData(int CompletedData = 0)
    {
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GuildBaseService.getWarGuildBaseInfo");
        fields.Add("CompletedData", CompletedData.ToString());

        if (CompletedData != 0)
        {
            DServerConnection.instance.Post<GvGBattleGroundVO>("api/guildbase/getwarguildbaseinfo.php", fields, OnGvGGetBattleGroundDataCompleted, null);
        }
        else
        {
            fields.Add("ignoreRetry", "true");
            DServerConnection.instance.Post<GvGBattleGroundVO>("api/guildbase/getwarguildbaseinfo.php", fields, OnGvGRefreshBattleGroundDataCompleted, null);
        }
    }
    private void OnGvGGetBattleGroundDataCompleted(GvGBattleGroundVO vo)
    {
        if (vo.success == true)
        {
            battleGroundVO = vo;
            SendNotification("notification_gvg_battle_ground_data_reply", vo);
        }
    }

    private void OnGvGRefreshBattleGroundDataCompleted(GvGBattleGroundVO vo)
    {
        if (vo.success == true)
        {
             battleGroundVO = vo;
            SendNotification("notification_refresh_gvg_battle_ground_data_reply", vo);
        }
    }
    /*――――――――――― 攻击功能 ―――――――――――*/

    public void GvGAttackBuilding(int index)
    {
        // The building index is sent as rivalBuildId.
        Dictionary<string, string> fields = new Dictionary<string, string>();
        fields.Add("action", "GVGService.battleBuild");
        fields.Add("rivalBuildId", index.ToString());
        DServerConnection.instance.Post<GVGBattleInfoVO>("api/gvg/battlebuild.php", fields, OnGvGAttackBuildingCompleteHandler, null);
    }
    /// <summary>
    /// Unlike GvGBattleComplteHandler, this handler checks success and, on the FTE server,
    /// overrides only ownClass.
    /// </summary>
    private void OnGvGAttackBuildingCompleteHandler(GVGBattleInfoVO vo)
    {
        if (vo.success)
        {
            if (DServerConnection.enableFTEServer == true)
            {
                vo.attackResult.ownClass = fteSelectClass;
            }
            this.SendNotification("gvg_attack_building_result_anim", vo);
        }
    }

}
