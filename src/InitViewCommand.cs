/*
 * Registers the game's view mediators with the PureMVC facade, using the MainContainer passed as
 * the notification body. Most mediators are built around one view object read from that container.
 * A few get null, no argument, a static Instance object or a prefab loaded by path instead. Two
 * pairs are chosen between by static flags, so only one mediator of each pair is registered. After
 * the explicit list, a reflection pass scans this assembly for attributed types in "Fenverix"
 * namespaces and registers the matching ones, so attribute-based mediators are added last.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using UnityEngine;
using System.Linq;
using Fenverix.Attribute;

/// <summary>
/// Registers the view mediators at startup.
/// </summary>
public class InitViewCommand : SimpleCommand
{
    /// <summary>
    /// Set from the notification body at the start of each Execute and read only by the
    /// registration calls inside Execute.
    /// </summary>
    MainContainer mainContainer;

    /// <summary>
    /// Empty parameterless constructor, so the facade's controller can create the command when its
    /// notification is sent.
    /// </summary>
    public InitViewCommand()
    {
    }

    /// <summary>
    /// Fires when a command is executed.
    /// </summary>
    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        // The body must be a MainContainer. With any other body the as cast gives null, and the
        // first field read below throws NullReferenceException before any mediator is registered.
        mainContainer = notification.Body as MainContainer;

        #region Register to Facade

        // In PureMVC, RegisterMediator records the mediator under its name, subscribes it to the
        // notifications it lists as interests, and calls its OnRegister. Each mediator is
        // therefore live as soon as its line runs.
        Facade.RegisterMediator(new HomePanelMediator(mainContainer.homePanel));
        Facade.RegisterMediator(new GachaPanelMediator(mainContainer.gachaPanel));
        Facade.RegisterMediator(new BoxGachaMediator(mainContainer.boxGachaDialog));
        Facade.RegisterMediator(new PVPResultMediator(mainContainer.pvpResultView));
        Facade.RegisterMediator(new QuestPanelMediator(mainContainer.questPanel));
        Facade.RegisterMediator(new QuestingMediator(mainContainer.questingPanel));
        Facade.RegisterMediator(new GachaSummaryMediator(mainContainer.gachaSummary));
        Facade.RegisterMediator(new BossListPanelMediator(mainContainer.bossListPanel));
        Facade.RegisterMediator(new WorldBossMediator(mainContainer.worldBossPanel));
        Facade.RegisterMediator(new DeckManagerPanelMediator(mainContainer.deckManagerPanel));
        Facade.RegisterMediator(new ToolBarPanelMediator(mainContainer.toolBarPanel));
        Facade.RegisterMediator(new CardEnhancelMediator(mainContainer.EnhanceViewObj));
        Facade.RegisterMediator(new ShopMediator(mainContainer.shopPanel));
        Facade.RegisterMediator(new SettingMediator(mainContainer.settingView));
        Facade.RegisterMediator(new BossFightingPanelMediator(mainContainer.bossFightingPanel));
        Facade.RegisterMediator(new CardBrowserMediator(mainContainer.cardBrowserPanel));
        Facade.RegisterMediator(new ClassesMediator(mainContainer.classView));
        // The static flag is read once, at execute time, so exactly one deck-edit mediator is
        // registered. Flipping the flag later does not swap it.
        if (NewDeckEditPanelMediator.useOldDeckEdit)
        {
            // Old deck editor, built on the deckEditPanel view.
            Facade.RegisterMediator(new DeckEditPanelMediator(mainContainer.deckEditPanel));
        }
        else
        {
            // New deck editor, built on the newDeckEditPanelView object.
            Facade.RegisterMediator(new NewDeckEditPanelMediator(mainContainer.newDeckEditPanelView));
        }
        Facade.RegisterMediator(new CardMergeResultMediator(mainContainer.cardMergeResultPanel));
        Facade.RegisterMediator(new GetNewCardMediator(mainContainer.getNewCardPanel));
        Facade.RegisterMediator(new GachaAniMediator(mainContainer.gachaAniPanel));
        Facade.RegisterMediator(new FTEMediator(mainContainer.ftePanel));
        Facade.RegisterMediator(new FactionMediator(mainContainer.factionPanel));
        Facade.RegisterMediator(new FactionDescMediator(mainContainer.factionDescPanel));
        Facade.RegisterMediator(new StoryBoardMediator(mainContainer.storyBoardPanel));
        Facade.RegisterMediator(new UseItemPromptMediator(mainContainer.useItemPromptPanel));
        Facade.RegisterMediator(new ConfirmDialogMediator(mainContainer.confirmDialogPanel));
		// Indented with a tab rather than spaces; it still registers like the surrounding lines.
		Facade.RegisterMediator(new WarningDialogMediator(mainContainer.warningDialogPanel));
        Facade.RegisterMediator(new PlayerInfoMediator(mainContainer.playerInfoPanel));
        Facade.RegisterMediator(new SingleInputMediator(mainContainer.singleInputPanel));
        Facade.RegisterMediator(new CardDetailMediator(mainContainer.cardDetailPanel));
        Facade.RegisterMediator(new LevelUpAnimMediator(mainContainer.levelUpAnimPanel));
        Facade.RegisterMediator(new PointDispatchMediator(mainContainer.pointDispatchPanel));
        Facade.RegisterMediator(new PointDispatchPopUpMediator(mainContainer.pointDispatchPopUpPanel));
        Facade.RegisterMediator(new GiftBoxMediator(mainContainer.giftBoxPanel));
        Facade.RegisterMediator(new PvEResultMediator(mainContainer.pvEResultPanel));
        Facade.RegisterMediator(new KBChatMediator(mainContainer.chatPanel));

        // Works like the deck-edit choice above: the sell flag picks either the combined
        // evolve/sell mediator or the standalone sell-card mediator, never both.
        if (SellCardMediator.useOldSellCard)
        {
            Facade.RegisterMediator(new EvolveSellMediator(mainContainer.evolveSellView));
        }
        else
        {
            Facade.RegisterMediator(new SellCardMediator(mainContainer.sellCardView));
        }
        Facade.RegisterMediator(new EvolveActionMediator(mainContainer.CardEvolveView));
        Facade.RegisterMediator(new CardEmbedMediator(mainContainer.cardEmbedView));
        Facade.RegisterMediator(new CardDecomposeMediator(mainContainer.cardDecomposeView));
        Facade.RegisterMediator(new CardFoilMediator(mainContainer.CardFoilView));
        Facade.RegisterMediator(new EvolveResultMediator(mainContainer.evolveResultView));
        Facade.RegisterMediator(new FoilResultMediator(mainContainer.foilResultView));
        Facade.RegisterMediator(new EmbedResultMediator(mainContainer.embedResultView));
        Facade.RegisterMediator(new PlayerFightingPanelMediator(mainContainer.playerFightingPanel));

        Facade.RegisterMediator(new UpgradeCardAnimMediator(mainContainer.upgradeCardAnimPanel));
        Facade.RegisterMediator(new FoilCardAnimMediator(mainContainer.foilCardAnimPanel));
        Facade.RegisterMediator(new VersusAnimMediator(mainContainer.versusAnimPanel));

        Facade.RegisterMediator(new OTADownloadingMediator(mainContainer.otaDownloadingPanel));

        Facade.RegisterMediator(new ArenaLobbyMediator(mainContainer.arenaLobby));
        Facade.RegisterMediator(new SmallArenaMediator(mainContainer.smallArenaView));

        Facade.RegisterMediator(new KIDMediator(mainContainer.kidView));

        Facade.RegisterMediator(new SettingSignUpMediator(mainContainer.settingSignUpView));
        Facade.RegisterMediator(new KIDReloginMediator(mainContainer.kidRelogin));

        Facade.RegisterMediator(new ResetPwdMediator(mainContainer.resetPwdView));

        Facade.RegisterMediator(new HelpMediator(mainContainer.helpView));

        Facade.RegisterMediator(new SettingLangMediator(mainContainer.settingLangView));

        Facade.RegisterMediator(new AppIRaterMediator(mainContainer.appIRaterView));
        // Constructed with no view argument at all.
        Facade.RegisterMediator(new OpenIdMediator());

        // These two wrap static Instance objects rather than container fields, so their view
        // components exist independently of the MainContainer.
        Facade.RegisterMediator(new KBGameCenterMediator(GoogleGameCenter.Instance));
        Facade.RegisterMediator(new KBFacebookMediator(KBFacebook.Instance));

        Facade.RegisterMediator(new LoginRewardMediator(mainContainer.loginRewardView));

		Facade.RegisterMediator(new UserBanDialogMediator(mainContainer.userBanDialog));

        Facade.RegisterMediator(new MiniGameMediator(mainContainer.miniGameView));
        Facade.RegisterMediator(new InboxPanelMediator(mainContainer.inboxPanelView));
        Facade.RegisterMediator(new ComposeMailMediator(mainContainer.composeMailView));
        Facade.RegisterMediator(new ReadMailMediator(mainContainer.readMailView));
        Facade.RegisterMediator(new ReadAttachMentMediator(mainContainer.readAttachMent));

        Facade.RegisterMediator(new GuildGateMediator(mainContainer.guildGateView));
        Facade.RegisterMediator(new GuildJoinMediator(mainContainer.guildJoinView));
        Facade.RegisterMediator(new GuildCreateMediator(mainContainer.guildCreateView));
        Facade.RegisterMediator(new GuildMainMediator(mainContainer.guildMainView));
        Facade.RegisterMediator(new GuildEditCrestMediator(mainContainer.guildEditCrestView));
        Facade.RegisterMediator(new GuildBossMediator(mainContainer.guildBossView));
        Facade.RegisterMediator(new GuildBossResultMediator(mainContainer.guildBossResultView));

        Facade.RegisterMediator(new ChestGiftMediator(mainContainer.chestGiftView));
        Facade.RegisterMediator(new CommonInfoMediator(mainContainer.commonInfoView));

        Facade.RegisterMediator(new CastleWorldMapMediator(mainContainer.castleWorldMapView));
        Facade.RegisterMediator(new CastleMarchingMediator(mainContainer.castleMarchingView));
        Facade.RegisterMediator(new CastleEnterStateMediator(mainContainer.castleEnterStateView));
        Facade.RegisterMediator(new CastleBossMediator(mainContainer.castleBossView));
        Facade.RegisterMediator(new CastleSelectDifficultMediator(mainContainer.castleSelectDifficultView));

        // Receives null as its view component. A PureMVC mediator still gets its notification
        // interests without one, so whatever view it uses must come from its own code.
        Facade.RegisterMediator(new AchievementMediator(null));
        // Several later fields use a "ViewObj" suffix; they are read from the container like the
        // panel fields above.
        Facade.RegisterMediator(new CastleStoryMediator(mainContainer.CastleStoryViewObj));

        Facade.RegisterMediator(new BuyMultiItemMediator(mainContainer.buyMultiItemPanel));

        Facade.RegisterMediator(new FriendRewardsMediator(mainContainer.FriendRewardsViewObj));
        Facade.RegisterMediator(new FriendRewardsIntroduceMediator(mainContainer.FriendRewardsIntroduceViewObj));
        Facade.RegisterMediator(new InventoryMediator(mainContainer.InventoryViewObj));
        Facade.RegisterMediator(new InventoryGlobalMediator(mainContainer.InventoryGlobalViewObj));
        Facade.RegisterMediator(new SubscriptionRewardMediator(mainContainer.SubscriptionRewardViewObj));
        Facade.RegisterMediator(new InterstitialAdsMediator(mainContainer.InterstitialAdsViewObj));
        Facade.RegisterMediator(new OTATextureDialogMediator(mainContainer.OTATextureDialogViewObj));
        Facade.RegisterMediator(new TargetGachaMediator(mainContainer.targetGachaViewObj));

        Facade.RegisterMediator(new DailyQuestMediator(mainContainer.DailyQuestViewObj));

        Facade.RegisterMediator(new VIPMediator(mainContainer.vipObj));
        Facade.RegisterMediator(new VIPLevelUpAnimMediator(mainContainer.vipLevelupObj));
        // Another mediator registered with a null view component.
        Facade.RegisterMediator(new VIPPrivilegesMediator(null));
        Facade.RegisterMediator(new VIPGetNewCardMediator(mainContainer.vipGetNewCardPanel));
        Facade.RegisterMediator(new VipSummonDialMediator(mainContainer.vipSummonDialPanel));

        Facade.RegisterMediator(new TowerMapMediator(mainContainer.towerMapViewObj));
        // Registered with a null view component, like AchievementMediator above.
        Facade.RegisterMediator(new GeneralLeaderboardMediator(null));

        Facade.RegisterMediator(new BossTowerMapMediator(mainContainer.bossTowerViewMap));

        Facade.RegisterMediator(new FeatureHelpMediator(mainContainer.towerMapHelpView));

        Facade.RegisterMediator(new GVGBattleResultMediator(mainContainer.GVGBattleResultViewObj));
        Facade.RegisterMediator(new GVGAttackResultMediator(mainContainer.GVGAttackResultViewObj));

        Facade.RegisterMediator(new GuildDetailInfoMediator(mainContainer.guildDetailInfoView));
        // Also registered with a null view component.
        Facade.RegisterMediator(new GVGBattleGroundMediator(null));

        Facade.RegisterMediator(new ArenaModeSelectionMediator(mainContainer.arenaModeSelectionViewObj));
        Facade.RegisterMediator(new TournamentSelectionMediator(mainContainer.tournamentSelectionViewObj));
        Facade.RegisterMediator(new TournamentArenaMediator(mainContainer.tournamentArenaViewObj));

        Facade.RegisterMediator(new Tournament3v3Mediator(mainContainer.tournament3v3Obj));

        Facade.RegisterMediator(new EquipmentMediator(mainContainer.equipmentViewObj));
        Facade.RegisterMediator(new EquipmentUpgradeMediator(mainContainer.equipmentUpgradeViewObj));
        // Null view component as well.
        Facade.RegisterMediator(new EquipmentResolveMediator(null));

        Facade.RegisterMediator(new MonthlyCardMediator(mainContainer.monthlyCardViewObj));
        Facade.RegisterMediator(new DailyRewardMediator(mainContainer.dailyRewardViewObj));

        // Null view component as well.
        Facade.RegisterMediator(new GATAMediator(null));

        Facade.RegisterMediator(new VerifyCodeMediator(mainContainer.verifyCodeViewObj));

        Facade.RegisterMediator(new EquipmentSacrifyMediator(mainContainer.equipSacrifyViewObj));
        Facade.RegisterMediator(new EquipmentCleanUpMediator(mainContainer.equipCleanUpViewObj));

        Facade.RegisterMediator(new SwitchClassMediator(mainContainer.switchClassViewObj));

        Facade.RegisterMediator(new GVGBattleResultMediatorNew(mainContainer.gvgBattleResultViewNewObj));
        Facade.RegisterMediator(new BuildingOwnMediator(mainContainer.buildingOwnViewObj));
        Facade.RegisterMediator(new BuildingOppMediator(mainContainer.buildingOppViewObj));
        Facade.RegisterMediator(new BuildingEditMediator(mainContainer.buildingEditViewObj));
        Facade.RegisterMediator(new GVGQuestingMediator(mainContainer.gvgQuestingViewObj));
        // The class name ends in "Media", not "Mediator", but it is registered the same way as the
        // others.
        Facade.RegisterMediator(new GuildBattleEntryMedia(mainContainer.guildBattleEntryViewObj));

        Facade.RegisterMediator(new HalloweenMediator(mainContainer.halloweenPrefabObj));
        Facade.RegisterMediator(new ChristmasMediator(mainContainer.christmasPrefabObj));
        Facade.RegisterMediator(new ServerMigrationMediator(mainContainer.serverMigrationObj));
        // Namespace-qualified, so this mediator can sit in the same list as
        // ServerMigrationMediator above without a name clash.
        Facade.RegisterMediator(new Fenverix.Migration.MigrationMediator(mainContainer.migrationObj));
        Facade.RegisterMediator(new GamblingShopMediator(mainContainer.gamblingShopObj));

        Facade.RegisterMediator(new PhotosMediator(mainContainer.photosObj));
        Facade.RegisterMediator(new FlagMediator(mainContainer.flagObj));

        Facade.RegisterMediator(new CityEventSweepMediator(mainContainer.cityEventSweepViewObj));
        Facade.RegisterMediator(new CityEventSweepStopMediator(mainContainer.cityEventSweepStopViewObj));

        Facade.RegisterMediator(new SecretAreaEntranceMediator(mainContainer.secretAreaEntranceViewObj));
        Facade.RegisterMediator(new SecretAreaMapMediator(mainContainer.secretAreaMapViewObj));

        Facade.RegisterMediator(new ZodiacMediator(mainContainer.zodiacViewObj));
        Facade.RegisterMediator(new ZodiacSealMediator(mainContainer.zodiacSealViewObj));

        Facade.RegisterMediator(new DragonNestMediator(mainContainer.dragonNestViewObj));
        Facade.RegisterMediator(new DragonNestResultMediator(mainContainer.dragonNestResultViewObj));

        Facade.RegisterMediator(new QuestionnaireMediator(mainContainer.questionView));

        Facade.RegisterMediator(new PlayerBattleMediator(mainContainer.playerBattleView));

        Facade.RegisterMediator(new AuctionMediator(mainContainer.auctionView));

        Facade.RegisterMediator(new BattleReplayMediator(mainContainer.battleReplayView));

        Facade.RegisterMediator(new WheelWarArchiveMediator(mainContainer.wheelWarArchiveView));
        Facade.RegisterMediator(new CardPrayerMediator(mainContainer.prayerView));

        Facade.RegisterMediator(new BillBoardMediator(mainContainer.billBoardView));
        Facade.RegisterMediator(new RankRewardMediator(mainContainer.rankRewardPrefab));

        Facade.RegisterMediator(new MazeMediator(mainContainer.mazeView));

        Facade.RegisterMediator(new DailyChestMediator(mainContainer.dailyChestView));
        Facade.RegisterMediator(new EventCenterMediator(mainContainer.eventCenterPanel));
        // Namespace-qualified type from the SnowballFight namespace, built on the
        // snowballFightModule field.
        Facade.RegisterMediator(new SnowballFight.SnowFightMediator(mainContainer.snowballFightModule));

        Facade.RegisterMediator(new DonateCardsMediator(mainContainer.donateView));

        Facade.RegisterMediator(new ScratchCardsMediator(mainContainer.scratchCardsModule));
        Facade.RegisterMediator(new CardsBingoMediator(mainContainer.cardsBingoView));
        Facade.RegisterMediator(new PaymentPanelMediator(mainContainer.paymentPanel));
        Facade.RegisterMediator(new OfferToolMediator(mainContainer.offerToolView));
        // Last container-based registration; everything after the region uses other view sources.
        Facade.RegisterMediator(new BeginnerOfferMediator(mainContainer.beginnerOfferView));
        #endregion
		//Fenverix RandomArena
		Facade.RegisterMediator(new Fenverix.RandomAreana.RandomArenaMediator());

        // Constructed without a view argument, like RandomArenaMediator just above.
        Facade.RegisterMediator(new Fenverix.QuestAutoExplore.QuestAutoExploreMediator());

        // Lua mediator from the LuaSystem namespace, also constructed without arguments.
        Facade.RegisterMediator(new LuaSystem.LuaMediator());

        // Goes through the typed helper below instead of calling Facade.RegisterMediator directly;
        // the effect on the facade is the same.
        RegisterMediatorToFacade(new Fenverix.RewardPreview.RewardPreviewMediator());

        // The view is whatever PrefabHelper.GetPrefab returns for this resource path, not a
        // container field.
        RegisterMediatorToFacade(new Fenverix.Alchemy.AlchemyMediator(PrefabHelper.GetPrefab("Prefabs/Alchemy/AlchemyView")));

        // Same prefab-by-path pattern as the Alchemy line.
        RegisterMediatorToFacade(new Fenverix.AntiCheat.AntiCheatMediator(PrefabHelper.GetPrefab("Prefabs/AntiCheatView")));

        // Same prefab-by-path pattern; the path points at an entrance prefab.
        RegisterMediatorToFacade(new Fenverix.MagicForest.MagicForestMediator(PrefabHelper.GetPrefab("Prefabs/MagicForest/MagicForestEntrance")));

        //Fenverix Register Mediator Use Reflection.
        RegisterMediatorUseReflection();
    }

    /// <summary>
    /// Thin wrapper around Facade.RegisterMediator. Its parameter type accepts only
    /// PureMVC.Patterns.Mediator subclasses, so passing any other kind of object is a compile
    /// error.
    /// </summary>
    void RegisterMediatorToFacade(PureMVC.Patterns.Mediator obj)
    {
        Facade.RegisterMediator(obj);
    }

    /// <summary>
    /// Keeps the types from this command's own assembly whose namespace satisfies SafePredicate
    /// with StartsWith("Fenverix") and that declare InitViewAttribute, then passes them on. For
    /// example, an attributed Fenverix.Deck.XMediator is kept, while the same class in namespace
    /// "Game" is dropped.
    /// </summary>
    void RegisterMediatorUseReflection()
    {
        // Assembly.GetTypes lists all types in the assembly, nested ones included, so the
        // namespace filter is what narrows the set.
        var allTypes = GetType().Assembly.GetTypes().Where(_tpye => {return _tpye.Namespace.SafePredicate(_tmp => _tmp.StartsWith("Fenverix"));})?.ToArray();
        if(allTypes == null) return;

        // Array.FindAll returns an empty array when nothing matches, so the registration loop then
        // simply runs zero times.
        var allMediators = Array.FindAll(allTypes, _type => {
            // GetCustomAttributes(false) returns only attributes declared on the type itself. An
            // InitViewAttribute on a base class therefore does not select a derived type.
            var custList = _type.GetCustomAttributes(false);

            // Types with no custom attributes are rejected without searching.
            if(custList.Length > 0)
            {
                // Array.Find returns the first attribute that is an InitViewAttribute, or null
                // when none is, so the comparison yields true only for marked types.
                return Array.Find(custList, _attr => _attr is InitViewAttribute) != null;
            }
            return false;
        });
        InitMediatorUseReflection(allMediators);
    }

    /// <summary>
    /// Visits the filtered types in the order GetTypes produced them, handing each to InitMediatro
    /// one at a time.
    /// </summary>
    void InitMediatorUseReflection(IList<Type> _allTypes)
    {
        foreach(var item in _allTypes)
        {
            InitMediatro(item);
        }
    }

    /// <summary>
    /// 反射方式对Mediator进行注册
    /// </summary>
    /// <param name="_mediatorType"></param>
    void InitMediatro(Type _mediatorType)
    {
        // Looks for a public instance constructor whose single parameter is declared exactly as
        // object. Types without one get null here.
        var contr = _mediatorType.GetConstructor(new Type[]{typeof(object)});
        
        // Wrapping the load in a delegate delays Resources.Load until it is invoked below. The
        // prefab is therefore loaded only for the matching type. Resources.Load gives null for a
        // missing path, and the as cast gives null for a non-GameObject asset.
        var funcView = new Func<GameObject>(()=> {
            return Resources.Load("Prefabs/DeckEditor/ComboEditor") as GameObject;
        });
        
        // Both conditions must hold: the constructor exists and the type's simple name is exactly
        // "ComboEditorMediator". An attributed type with any other name passes through this method
        // without being constructed or registered.
        if(contr != null && _mediatorType.Name == "ComboEditorMediator") 
        {
           // ConstructorInfo.Invoke receives the loaded prefab as the single constructor argument.
           var med = contr.Invoke( new object[]{ funcView() });
           // The created object is passed to the facade as a BaseMediator. If it does not derive
           // from BaseMediator, the as cast yields null.
           Facade.RegisterMediator(med as BaseMediator);
        }
    }

}
