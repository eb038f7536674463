/*
 * Runs the versus screen shown before a battle as a PureMVC module mediator. A
 * "module_versus_anim" notification stores the VersusVO, records analytics data and pushes the
 * module. Switching in sets the background and fills the view. "menu_option_enter_battle" checks
 * cost and BP, then starts the view's battle animation. The view reports events back through
 * OnEvent, and "enter" sends the battle request to the proxy that matches the fields of the stored
 * data. The static currentDeckId is read by every cost check and battle request, and a retreat
 * notification leaves through a path chosen by rival type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using DG.Tweening;

public class VersusAnimMediator : ModuleMediator 
{
	/// <summary>
	/// Hides the base NAME so this mediator registers under its own name.
	/// </summary>
	public new const string NAME = "VersusAnimMediator";
	
	/// <summary>
	/// Holds the versus data from the last "module_versus_anim" notification. Almost every handler
	/// reads it without a null check, so that notification must come first.
	/// </summary>
	VersusVO data_;
	VersusAnimView theView;
    
    /// <summary>
    /// False when new versus data arrives. Set true after the first switch-in fills the view, so
    /// later switch-ins take the RequestAction path and do not refill the view.
    /// </summary>
    private bool popupFromOtherView = false;

	public VersusAnimMediator(VersusAnimView view) : base(NAME, view)
	{
		// Sends view events ("enter", "EndAnimation", "PopView") into OnEvent.
		view.onEvent = OnEvent;
		theView = view;
	}

    /// <summary>
    /// A static value shared by all instances. GetPartyCost reads it with an offset of one, and
    /// every battle request passes it on as the deck.
    /// </summary>
    public static int currentDeckId = -1;

    public override void OnRegister()
    {
        base.OnRegister();
    }

    public override IList<string> ListNotificationInterests()
    {
        IList<string> lst = base.ListNotificationInterests();
        lst.Add("module_versus_anim");
        lst.Add("menu_option_enter_battle");
        lst.Add("getDeckOk");
        lst.Add("module_versus_stack");
        lst.Add("getGvGBattleFaild");
        return lst;
    }

    public override string GetModuleName()
    {
        return "module_versus_anim";
    }

    /// <summary>
    /// On the first switch-in after new data, hides the side bar and fills the view. On later
    /// switch-ins it pops this module and replays a RequestAction that has been set.
    /// </summary>
    public override void OnModuleSwitchedIn()
    {
        SetBackground();
        if (!popupFromOtherView)
        {
            MainContainer.HideSideBar();
            versusAnimView.SetContent(data_);
            popupFromOtherView = true;
        }
        else if(RequestAction != null )
        {
            MainContainer.HideSideBar();
            Pop(false);
            RequestAction(args);
        }
    }

    /// <summary>
    /// Static action and arguments that OnModuleSwitchedIn invokes when the module is switched in
    /// again.
    /// </summary>
    public static Action<object[]> RequestAction = null;
    public static object[] args = null;
    public override void OnModuleSwitchedOut()
    {
    }

    private void SetBackground()
    {
        // Sets the base background first, then chooses an overlay by rival type. The checks run in
        // order and the first match wins, so a guild rival takes precedence over castle or
        // secret-area flags. The dragon-nest case adds no overlay.
        MainContainer.SetBackground("Bg/bg_boss");
        
        if (data_ != null)
        {
            // custom battle background
            if (data_.rivalGuild != null)
            {
                MainContainer.SetOTABackground("duel_bg");
            }
            else if (data_.rivalCastleNpc != null)
            {
                MainContainer.SetOTABackground("bg_castle_enter_battle_npc");
            }
            else if (data_.rivalCastleGarrisons != null)
            {
                MainContainer.SetOTABackground("bg_castle_enter_battle_guard");
            }
            else if (data_.isSecretArea)
            {
                MainContainer.SetOTABackground("bg_secret_area_battle");
            }
            else if (data_.isDragonNest)
            {
            }
            else if (data_.bosstower == null || (data_.bosstower != null && string.IsNullOrEmpty(data_.bosstower.versusBg)))
            {
                // Reached when there is no boss tower or its versusBg is empty. Nightmare mode
                // gets its own default overlay.
                MainContainer.SetOTABackground(PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? "bg_battle_nightmare" : "bg_battle");
            }
            else
            {
                MainContainer.SetOTABackground(data_.bosstower.versusBg);
            }
        }
        else
        {
            MainContainer.SetOTABackground("bg_battle");
        }
    }

    /// <summary>
    /// Writes the rival type and id into BIProxy for analytics. The first non-null rival field
    /// wins, in the order shown. The fallback reads data_.rival.uid, so it expects a plain user
    /// rival when no other rival field is set.
    /// </summary>
    public void saveRivalBIInfor()
    {
        string battleRivalType = string.Empty;
        string battleRivalID = string.Empty;

        if (data_.boss != null)
        {
            battleRivalType = "boss";
            // Boss ids are numeric, so they are turned into strings. Every other rival type
            // already has a string uid.
            battleRivalID = data_.boss.bossId.ToString();
        }
        else if (data_.robotBoss != null)
        {
            battleRivalType = "robotBoss";
            battleRivalID = data_.robotBoss.uid;
        }
        else if (data_.rivalGuild != null)
        {
            battleRivalType = "rivalGuild";
            battleRivalID = data_.rivalGuild.uid;
        }
        else if (data_.rivalCastle != null)
        {
            battleRivalType = "rivalCastle";
            battleRivalID = data_.rivalCastle.uid;
        }
        else if (data_.rivalCastleNpc != null)
        {
            battleRivalType = "rivalCastleNpc";
            battleRivalID = data_.rivalCastleNpc.uid;
        }
        else if (data_.rivalCastleGarrisons != null)
        {
            battleRivalType = "rivalCastleGarrisons";
            battleRivalID = data_.rivalCastleGarrisons.uid;
        }
        else
        {
            battleRivalType = "rivalUser";
            battleRivalID = data_.rival.uid;
        }

        BIProxy biProxy = ApplicationFacade.Instance.RetrieveProxy(BIProxy.NAME) as BIProxy;
        biProxy.battleRivalType = battleRivalType;
        biProxy.battleRivalID = battleRivalID;
    }

    public override void HandleNotification(INotification notification)
    {
        base.HandleNotification(notification);
        string ss = notification.Name;
        // ss is the name of the notification, matched against the interests listed above.
        switch (ss)
        {
            case "getGvGBattleFaild":
                {
                    ModuleStackProxy mspoxy = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
                    // Pops only when this module is on top of the stack. A failure that arrives
                    // after the player has moved on does not pop another module.
                    string topStackModuleName = mspoxy.PeekModule();
                    if (topStackModuleName == this.GetModuleName())
                    {
                        SoundHelper.PlayDefaultBG();
                        Pop(true);
                    }
                }
                break;
            case "module_versus_anim":
                {
                    // Resets the flag so the next switch-in fills the view with this new data.
                    popupFromOtherView = false;
                    ModuleStackProxy moduleStack = ApplicationFacade.Instance.RetrieveProxy(ModuleStackProxy.NAME) as ModuleStackProxy;
                    BIProxy biProxy = ApplicationFacade.Instance.RetrieveProxy(BIProxy.NAME) as BIProxy;
                    // Reads the module popped last before Push runs, so the battle source is the
                    // screen the player came from.
                    biProxy.battleSource = moduleStack.LastPopedModule();

                    data_ = notification.Body as VersusVO;
                    Push();

                    SendNotification("fte_command_msg", "fte_command_boss_show");

                    // Must run after data_ is assigned, because it reads the rival fields.
                    saveRivalBIInfor();
                }
                break;

            // Entering the battle
            case "menu_option_enter_battle":
                {
                    // GvG, secret-area, zodiac and dragon-nest battles, and user, guild and
                    // boss-tower rivals, start the animation with no BP check. Only the remaining
                    // cases (bosses, robots and castle battles) go through the least-cost and BP
                    // checks.
                    if (data_.gvgVSInfo == 1
                        || data_.isSecretArea
                        || data_.isZodiacSeal
                        || data_.isDragonNest)
                    {
                        StartBattleAni();
                    }
                    else if (data_.rival != null)
                    {
                        StartBattleAni();
                    }
                    else if (data_.rivalGuild != null)
                    {
                        StartBattleAni();
                    }
                    else if (data_.bosstower != null)
                    {
                        StartBattleAni();
                    }
                    else
                    {
                        // Returning here also skips the interstitial-ad check below.
                        if (!DidLeastCost())
                            return;
                        // helpless holds whether current BP covers the party cost. When it does
                        // not, the player is offered a BP item.
                        bool helpless = HasBP();
                        if (helpless)
                        {
                            StartBattleAni();
                        }
                        else
                        {
                            // The auto-use toggle decides whether the item prompt is forced to
                            // confirm.
                            BuyAndUseBP(versusAnimView.autoUseToggle.isChecked);
                        }
                    }

                    // Runs after any branch above, including one that only opened an item prompt.
                    // Only a raid boss from a quest triggers the ad notification.
                    if (data_ != null && data_.boss != null && data_.boss.source == "quest" && data_.boss.type == "raid")
                    {
                        ApplicationFacade.Instance.SendNotification("notification_interstitial_ads_type", INTERSTITIALADS_TRIGGERTYPE.First_Battle);
                    }
                }
                break;
            case "getDeckOk":
                {
                    MainContainer.SetFixedBackground(false);
                }
                break;
            case "module_versus_stack":
                {
                    MainContainer.SetFixedBackground(false);
                    SoundHelper.PlayDefaultBG();
                    SoundHelper.PlaySFX("UI/Button/Battle/Retreat");

                    BIProxy BI = ApplicationFacade.Instance.RetrieveProxy(BIProxy.NAME) as BIProxy;
                    // Records the retreat before the path below decides how to leave the screen.
                    BI.recordBattleRetreatEvent();

                    // Castle rivals ask CastleSiegeProxy to fetch the castle status and leave
                    // through its callback. A GvG retreat pops to a held module. All other cases
                    // simply pop.
                    if (data_.rivalCastle != null)
                    {
                        RetreatCastleEncounterBattle();
                    }
                    else if(data_.rivalCastleNpc != null)
                    {
                        RetreateCastleNpcBattle();
                    }
                    else if (data_.rivalCastleGarrisons != null)
                    {
                        RetreatCastleGarrisonBattle();
                    }
                    else if (data_.gvgVSInfo == 1)
                    {
                        RetreateGvGBattle();
                    }
                    else
                    {
                        Pop(true);
                    }
                }
                break;
        }
    }

    void RetreateGvGBattle()
    {
        HashSet<string> popToHoldModules = new HashSet<string>();
        popToHoldModules.Add("module_gvg_quest");
        // Passes Pop a set holding only "module_gvg_quest", together with true.
        Pop(popToHoldModules, true);
    }

    void RetreateCastleNpcBattle()
    {
        CastleSiegeProxy csProxy = Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy;
        CastleEnterStateMediator csmed = ApplicationFacade.Instance.RetrieveMediator(CastleEnterStateMediator.NAME) as CastleEnterStateMediator;
        string castleId = csmed.GetCastleId().ToString();
        // Uses the castle id held by CastleEnterStateMediator. The proxy's retreat callback runs
        // after the status request.
        csProxy.getEnterCastleStatus(castleId, csProxy.retreateCastleNpcBattle);
    }

    private void RetreatCastleGarrisonBattle()
    {
        CastleSiegeProxy csProxy = Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy;
        CastleEnterStateMediator csmed = ApplicationFacade.Instance.RetrieveMediator(CastleEnterStateMediator.NAME) as CastleEnterStateMediator;
        string castleId = csmed.GetCastleId().ToString();
        // Same status request as the NPC retreat, but it continues through popAndEnterCastle.
        csProxy.getEnterCastleStatus(castleId, csProxy.popAndEnterCastle);
    }

    private void RetreatCastleEncounterBattle()
    {
        // Leaves through the view's page jump when there is a view, otherwise by popping.
        // encounterRetreat is called in both cases.
        MainContainer._instance.MapFocusIn();
        if (theView != null)
        {
            theView.JumpPage();
        }
        else
        {
            Pop(true);
        }
        CastleSiegeProxy csProxy = Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy;
        csProxy.encounterRetreat();
    }

    private int GetPartyCost()
    {
        int result = 0;
        // Deck ids are offset by one to index newSelf. The default currentDeckId of -1 reads slot
        // 0, and id 2 reads slot 3. An index out of range gives a cost of 0.
        int deckId = currentDeckId + 1;
		if (deckId >= 0 && deckId < data_.newSelf.Length)
		{
			result = data_.newSelf[deckId].totalCost;
		}

        return result;
    }

    public bool HasBP()
    {
        int partyCost = GetPartyCost();

        // check limit
        if (data_.costLimit > 0 && data_.costLimit < partyCost)
        {
            partyCost = data_.costLimit;
        }

        // Nightmare quests draw on a separate BP pool.
        int currBP = PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? playerInfo.curNBP : playerInfo.curBP;
        if (currBP >= partyCost)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// If the party costs more than the BP maximum, refilling cannot help, so the exceed handler
    /// runs. Otherwise it offers the refill item for the current mode, and the battle animation
    /// starts only when the player confirms. If the item is short, nothing happens here.
    /// </summary>
    public void BuyAndUseBP(bool bForceConfirm = false)
    {
        int partyCost = GetPartyCost();
        int maxBp = PlayerPrefsProxy.IsNightmareQuest ? playerInfo.maxNBP : playerInfo.maxBP;
        if (maxBp < partyCost)
        {
            DeckProxy.HandleXbpExceed();
        }
        else
        {
            // The item id depends on the quest mode.
            int itemId = PlayerPrefsProxy.crtQuestMode == QuestMode.EQM_Nightmare ? 33 : 1;
            if (ItemProxy.IsItemEnough(itemId, 1, true))
            {
                UseItemConfirmationVO confirmVO = new UseItemConfirmationVO(string.Empty, itemId, 1, true, delegate(bool yes)
                {
                    if (yes)
                    {
                        StartBattleAni();
                    }
                });
                
                // Set after construction so the caller's auto-use choice is passed to the prompt.
                confirmVO.bForceConfirm_fixed = bForceConfirm;

                SendNotification("module_use_item_prompt", confirmVO);
            }
        }
    }

    /// <summary>
    /// Blocks the battle when leastCost is positive and the party costs less. For example, with
    /// leastCost 15 and party cost 10 it shows the error with 15 filled in and returns false. A
    /// leastCost of 0 turns the check off.
    /// </summary>
    private bool DidLeastCost()
    {
        int partyCost = GetPartyCost();
        if (data_.leastCost > 0 && partyCost < data_.leastCost)
        {
            ConfirmationVO confirmVO = new ConfirmationVO(DataStr.getString("error.10889", data_.leastCost));
            ApplicationFacade.Instance.SendNotification("showConfirmation", confirmVO);
            return false;
		}

        return true;
    }

    private void StartBattleAni()
    {
		MainContainer.HideSideBar();

		// The view plays the versus animation. Later view events come back through OnEvent.
		versusAnimView.BeginBattle();
    }

    #region Views
    public VersusAnimView versusAnimView
    {
        // Reads the current view component on each access, while theView keeps the view given to
        // the constructor.
        get { return ViewComponent as VersusAnimView; } }
    #endregion

    public void OnEvent(string e)
    {
        switch (e)
        {
            case "enter":
                EnterTheBattle();
                break;
            case "EndAnimation":
                MainContainer.MoveUpSideBar("versus");
				// The guide arrow is shown only when the FTE server is off.
				if (!DServerConnection.enableFTEServer)
				{
					theView.arrowObject.SetActive(true);
				}
				// Single-round fights and the "3v3" and "RandomArena" arenas hide the party tool.
				// Every battle except GvG hides the class tool.
				if (data_.roundsAtk == 1 || data_.arenaId == "3v3" || data_.arenaId == "RandomArena")
                {
                    SendNotification("hideSideToolBarByTag", "versus.party");
                }

                if( data_.gvgVSInfo != 1 )
                {
                    SendNotification("hideSideToolBarByTag", "versus.class");
                }
                break;
            case "PopView":
                Pop(true);
                break;
        }
    }

    /// <summary>
    /// The checks run in order, so boss-tower data is handled before GvG and the other flags. The
    /// GvG branches do not pop this module. Every other branch pops first, then asks its proxy to
    /// start the battle with currentDeckId. Within a branch, the boss is checked before the robot
    /// or rival.
    /// </summary>
    void EnterTheBattle()
    {
        if (data_.bosstower != null)
        {
            Pop();
            // In a boss-tower branch with neither a boss nor a robot set, the module is popped and
            // no battle request is sent.
            if (data_.boss != null)
            {
                BossTowerMapProxy bossTowerMapProxy = Facade.RetrieveProxy(BossTowerMapProxy.NAME) as BossTowerMapProxy;
                bossTowerMapProxy.Battle(data_.bosstower.floorId, data_.bosstower.target, GDSProxy.Instance.GetBossTowerBattleBg(1, data_.bosstower.floorId), currentDeckId);
            }
            else if (data_.robotBoss != null)
            {
                BossTowerMapProxy bossTowerMapProxy = Facade.RetrieveProxy(BossTowerMapProxy.NAME) as BossTowerMapProxy;
                bossTowerMapProxy.BattleRobot(data_.bosstower.floorId, data_.bosstower.target, GDSProxy.Instance.GetBossTowerVSBg(1, data_.bosstower.floorId), currentDeckId);
            }
        }
        else if (data_.gvgVSInfo == 1 && data_.buildingId != -1)
        {
            NewGvGProxy ngproxy = ApplicationFacade.Instance.RetrieveProxy(NewGvGProxy.NAME) as NewGvGProxy;
            ngproxy.BattleGvG(data_.buildingId, currentDeckId);
        }
        else if (data_.gvgVSInfo == 1)
        {
            // a battleground player (GvGProxy.GvGEnterVersusPlayer)
            GvGProxy gvgProxy = Facade.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
            gvgProxy.GvGBattle(data_.rival.uid, currentDeckId);
        }
        else if (data_.isZodiacSeal && data_.boss != null)
        {
            Pop();
            ZodiacProxy zodiacProxy = Facade.RetrieveProxy(ZodiacProxy.NAME) as ZodiacProxy;
            zodiacProxy.Battle(data_.boss.battleId, data_.boss.finder, currentDeckId);
        }
        else if (data_.isDragonNest && data_.boss != null)
        {
            Pop();
            DragonNestProxy dragonNestProxy = Facade.RetrieveProxy(DragonNestProxy.NAME) as DragonNestProxy;
            dragonNestProxy.Battle(data_.boss, currentDeckId);
        }
        else if ( data_.isWorldBoss && data_.boss != null )
        {
            Pop();
            WorldBossProxy worldBossProxy = Facade.RetrieveProxy(WorldBossProxy.NAME) as WorldBossProxy;
            worldBossProxy.Battle(data_.boss, currentDeckId);
        }
        else if (data_ is NewBossTowerData.BattleVO)
        {
            Pop();
            if (data_.boss != null)
            {
                NewBossTowerData.BattleVO detail = data_ as NewBossTowerData.BattleVO;
                NewBossTower.NewBossTowerProxy ngtProxy = Facade.RetrieveProxy("newbosstowermediator") as NewBossTower.NewBossTowerProxy;
                ngtProxy.Battle(detail.newBossTower.target, GDSProxy.Instance.GetBossTowerBattleBg(1, detail.newBossTower.floorId), currentDeckId);
            }
            else if (data_.robotBoss != null)
            {
                NewBossTowerData.BattleVO detail = data_ as NewBossTowerData.BattleVO;
                BossTowerMapProxy bossTowerMapProxy = Facade.RetrieveProxy(BossTowerMapProxy.NAME) as BossTowerMapProxy;
                bossTowerMapProxy.BattleRobot(detail.newBossTower.floorId, detail.newBossTower.target, GDSProxy.Instance.GetBossTowerVSBg(1, detail.newBossTower.floorId), currentDeckId);
            }
        }
        else
        {
            Pop();
            if (data_.boss != null)
            {
                BossItemVO bossitem = data_.boss;
                BossProxy bossProxy = Facade.RetrieveProxy(BossProxy.NAME) as BossProxy;
                bossProxy.Battle(bossitem.battleId, bossitem.finder, bossitem.source, bossitem.bossId, currentDeckId);
            }
            else if (data_.robotBoss != null)
            {
                VersusSideVO robotboss = data_.robotBoss;
                BossProxy bossProxy = Facade.RetrieveProxy(BossProxy.NAME) as BossProxy;
                // Robot battles always pass "quest" as the source. Boss battles pass the boss's
                // own source.
                bossProxy.BattleRobot(robotboss.battleId, robotboss.finder, "quest",currentDeckId);
            }
            // for guild battle.
            else if (data_.rivalGuild != null)
            {
                VersusSideVO rivalguild = data_.rivalGuild;
                GuildProxy guildProxy = Facade.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
                guildProxy.memberPK(rivalguild.uid,currentDeckId);
            }
            else if (data_.rivalCastle != null)
            {
                CastleSiegeProxy csProxy = Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy;
                csProxy.encounterBattle(currentDeckId);
            }
            else if (data_.rivalCastleNpc != null)
            {
                CastleSiegeProxy csProxy = Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy;
                csProxy.castleNpcEncounter(currentDeckId);
            }
            else if (data_.rivalCastleGarrisons != null)
            {
                VersusSideVO rivalCastleGuild = data_.rivalCastleGarrisons;
                CastleSiegeProxy csProxy = Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy;
                csProxy.castleGarrisonEncounter(rivalCastleGuild.uid, currentDeckId);
            }
            else if (data_.isSecretArea)
            {
                SecretAreaProxy secretProxy = Facade.RetrieveProxy(SecretAreaProxy.NAME) as SecretAreaProxy;
                secretProxy.Battle(currentDeckId);
            }
            else
            {
                PVPProxy pvpProxy = Facade.RetrieveProxy(PVPProxy.NAME) as PVPProxy;
                pvpProxy.battleWithUser(data_.rival.uid, data_.rival.rivalServerId, currentDeckId, data_.arenaId, data_.isTournament);
            }
        }
    }

    public PlayerInfo playerInfo { get { 
            // Fetched from the proxy on each access, so BP values are current when HasBP or
            // BuyAndUseBP reads them.
            PlayerInfoProxy playerInfoProxy = Facade.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
            return playerInfoProxy.data;
        }
    }
}
