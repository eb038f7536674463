using System;
using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

/**
 * The scene's root: it holds the panels, the camera and the screen-wide widgets, and on start sets the facade going.
 */
public class MainContainer : MonoBehaviour
{
	public static MainContainer _instance;

	/** The server's address, from the player's setting "serverUrl" (see ApplicationVO.serverDict). */
	public const string SERVER_SETTING = "serverUrl";

	public UIPanel RootPanel;
	public Camera mCamera;
	public Camera rootCamera;
	public UITexture background;
	public GameObject screenMask;
	public GameObject touchMask;
	public GameObject connecting;
	public GameObject apBp;
	GameObject gvgPrefabs;
	public UILabel loadPercentLabel;
	public UILabel hintLabel;
	public UILabel tooltipLabel;

	public LoadingScene loadingScene;
	/** the scene's animated background behind the home screen (reached through its static api) */
	public AniBackground aniBackground;
	/** the scene's cursor layer (KbUICursor.Instance) */
	public KbUICursor cursor;
	/** the scene's frame counter, which also runs the timeouts (FPSDisplay.SetTimeout) */
	public FPSDisplay fpsDisplay;
	/** the scene's particle layer with its own camera (WorldParticleManager.Instance) */
	public WorldParticleManager worldParticleManager;

	public IActionHandler actionHandler;

	#region the screens' panels (InitViewCommand hands them to their mediators)
	public HomePanelView homePanel;
	public GachaPanelView gachaPanel;
	public BoxGachaDialog boxGachaDialog;
	public PVPResultViewNew pvpResultView;
	public QuestPanelView questPanel;
	public QuestingView questingPanel;
	public GachaSummaryView gachaSummary;
	public BossListPanelView bossListPanel;
	public WorldBossView worldBossPanel;
	public DeckManagerPanelView deckManagerPanel;
	public ToolBarPanelView toolBarPanel;
	public EnhanceView EnhanceViewObj;
	public ShopView shopPanel;
	public SettingView settingView;
	public BossFightingPanelView bossFightingPanel;
	public CardBrowser cardBrowserPanel;
	public ClassView classView;
	public DeckEditPanelView deckEditPanel;
	public NewDeckEditPanelView newDeckEditPanelView;
	public CardMergeResultView cardMergeResultPanel;
	public GetNewCardView getNewCardPanel;
	public GachaAniView gachaAniPanel;
	public FTEContextView ftePanel;
	public FactionView factionPanel;
	public FactionDescView factionDescPanel;
	public StoryBoardView storyBoardPanel;
	public UseItemPromptView useItemPromptPanel;
	public ConfirmDialogView confirmDialogPanel;
	public WarningDialogView warningDialogPanel;
	public PlayerInfoView playerInfoPanel;
	public SingleInputView singleInputPanel;
	public CardDetailView cardDetailPanel;
	public LevelUpAnimView levelUpAnimPanel;
	public PointDispatchView pointDispatchPanel;
	public PointDispatchPopUpView pointDispatchPopUpPanel;
	public GiftBoxView giftBoxPanel;
	public PvEResult pvEResultPanel;
	public KBChatView chatPanel;
	public EvolveSellView evolveSellView;
	public SellCardView sellCardView;
	public EvolveActionView CardEvolveView;
	public CardEmbedView cardEmbedView;
	public CardDecomposeView cardDecomposeView;
	public CardFoilView CardFoilView;
	public EvolveResultView evolveResultView;
	public EvolveResultView foilResultView;
	public EmbedResultView embedResultView;
	public PlayerFightingPanelView playerFightingPanel;
	public UpgradeCardAnimView upgradeCardAnimPanel;
	public FoilCardAnimView foilCardAnimPanel;
	public VersusAnimView versusAnimPanel;
	public OTADownloadingView otaDownloadingPanel;
	public ArenaLobbyView arenaLobby;
	public SmallArenaView smallArenaView;
	public KIDView kidView;
	public SettingSignUpView settingSignUpView;
	public Relogin kidRelogin;
	public ResetPwdView resetPwdView;
	public HelpView helpView;
	public SettingLangView settingLangView;
	public AppIRaterView appIRaterView;
	public LoginRewardView loginRewardView;
	public UserBanDialogView userBanDialog;
	public MiniGameView miniGameView;
	public InboxPanelView inboxPanelView;
	public ComposeMailView composeMailView;
	public ReadMailView readMailView;
	public ReadAttachMent readAttachMent;
	public GuildGateView guildGateView;
	public GuildJoinView guildJoinView;
	public GuildCreateView guildCreateView;
	public GuildMainView guildMainView;
	public GuildEditCrestView guildEditCrestView;
	public GuildBossView guildBossView;
	public GuildBossResultView guildBossResultView;
	public GuildChestGiftView chestGiftView;
	public CommonInfoView commonInfoView;
	public CastleWorldMapView castleWorldMapView;
	public CastleMarchingView castleMarchingView;
	public CastleEnterStateView castleEnterStateView;
	public CastleBossView castleBossView;
	public CastleSelectDifficultView castleSelectDifficultView;
	public CastleStoryView CastleStoryViewObj;
	public BuyMultiItemView buyMultiItemPanel;
	public FriendRewardsView FriendRewardsViewObj;
	public FriendRewardsIntroduceView FriendRewardsIntroduceViewObj;
	public InventoryView InventoryViewObj;
	public InventoryGlobalView InventoryGlobalViewObj;
	public SubscriptionRewardView SubscriptionRewardViewObj;
	public InterstitialAdsView InterstitialAdsViewObj;
	public OTATextureDialogView OTATextureDialogViewObj;
	public TargetGachaView targetGachaViewObj;
	public DailyQuestView DailyQuestViewObj;
	public VIPMainPage vipObj;
	public VIPLevelUpAnimView vipLevelupObj;
	public VIPGetNewCardView vipGetNewCardPanel;
	public VipSummonDial vipSummonDialPanel;
	public TowerMapView towerMapViewObj;
	public BossTowerMapView bossTowerViewMap;
	public TowerMapHelp towerMapHelpView;
	public GVGBattleResultView GVGBattleResultViewObj;
	public GVGAttackResultView GVGAttackResultViewObj;
	public GuildDetailInfo guildDetailInfoView;
	public ArenaModeSelectionView arenaModeSelectionViewObj;
	public TournamentSelectionView tournamentSelectionViewObj;
	public TournamentArenaView tournamentArenaViewObj;
	public Tournament3v3View tournament3v3Obj;
	public EquipmentFitView equipmentViewObj;
	public EquipmentUpgradeView equipmentUpgradeViewObj;
	public MonthlyCardView monthlyCardViewObj;
	public DailyRewardView dailyRewardViewObj;
	public VerifyCodeView verifyCodeViewObj;
	public EquipmentSacrifyView equipSacrifyViewObj;
	public EquipmentCleanUpView equipCleanUpViewObj;
	public SwitchClassView switchClassViewObj;
	public GVGBattleResultViewNew gvgBattleResultViewNewObj;
	public BuildingOwnView buildingOwnViewObj;
	public BuildingOppView buildingOppViewObj;
	public BuildingEditView buildingEditViewObj;
	public GVGQuestingView gvgQuestingViewObj;
	public GuildBattleEntryView guildBattleEntryViewObj;
	public HalloweenView halloweenPrefabObj;
	public ChristmasView christmasPrefabObj;
	public ServerMigrationView serverMigrationObj;
	public Fenverix.Migration.MigrationSeasonSelectView migrationObj;
	public GamblingShopView gamblingShopObj;
	public PhotosView photosObj;
	public FlagView flagObj;
	public CityEventSweepView cityEventSweepViewObj;
	public CityEventSweepStopView cityEventSweepStopViewObj;
	public SecretAreaEntranceView secretAreaEntranceViewObj;
	public SecretAreaMapView secretAreaMapViewObj;
	public ZodiacView zodiacViewObj;
	public ZodiacSealView zodiacSealViewObj;
	public DragonNestView dragonNestViewObj;
	public DragonNestResultView dragonNestResultViewObj;
	public QuestionnaireView questionView;
	public PlayerBattleView playerBattleView;
	public AuctionView auctionView;
	public BattleReplayView battleReplayView;
	public WheelWarArchiveView wheelWarArchiveView;
	public CardPrayerView prayerView;
	public BillBoardView billBoardView;
	public PlayerBattleRewardView rankRewardPrefab;
	public MazeModuleView mazeView;
	public DailyChestView dailyChestView;
	public EventCenterPanel eventCenterPanel;
	public SnowballFight.SnowballFightModule snowballFightModule;
	public DonateCardsModule donateView;
	public ScratchCardsModule scratchCardsModule;
	public CardsBingoModule cardsBingoView;
	public PaymentPanelView paymentPanel;
	public SlotMachineView slotMachineView;
	public MagicBoatView magicBoatView;
	public OfferToolView offerToolView;
	public BeginnerOfferView beginnerOfferView;
	public GuessCards.GuessCardsModule guessCardsModule;
	#endregion

	public static bool ignoreConnecting;
	public static string lastBGPath;
	public static Texture2D screenCapture;

	static int connectingCount;
	static HashSet<object> maskOwners = new HashSet<object>();
	static TimeoutDelegate maskTap;
	static bool fixedBackground;

	/** Every message of the engine's log. */
	public static event Application.LogCallback UnityLogHandler;

	void Awake()
	{
		_instance = this;
		// the mask's owners went with the scene before a restart
		maskOwners.Clear();
		foreach (MonoBehaviour panel in Panels())
		{
			initPanel(panel, panel.name, false);
		}
		initPanel(toolBarPanel, toolBarPanel.name, true);
		// screens filled before they open (CastleEnterStateMediator, GVGAttackResultMediator, the card animations, the duel's lists): their parts are made at load, as in the scene
		foreach (MonoBehaviour panel in new MonoBehaviour[] { castleEnterStateView, GVGAttackResultViewObj, upgradeCardAnimPanel, foilCardAnimPanel, playerBattleView })
		{
			panel.gameObject.SetActive(true);
			panel.gameObject.SetActive(false);
		}
		// the GvG result's reward table sits in its reward panel, as its prefab holds it
		Transform rewardPanel = new GameObject("rewardPanel").transform;
		rewardPanel.parent = GVGBattleResultViewObj.transform;
		GVGBattleResultViewObj.bottomTable.parent = rewardPanel;
		// the castle boss's gift boxes, each in its holder, as its prefab holds them
		foreach (EXT_UITexture box in castleBossView.giftBox)
		{
			Transform holder = new GameObject(box.name + "Holder").transform;
			holder.parent = castleBossView.transform;
			box.transform.parent = holder;
		}
		// the castle screen's PvP points start at 0 and its defence items come in DefenseItemType's order (wall, gate, troops, lord), as its prefab holds them
		castleEnterStateView.pvpNumLabel.text = "0";
		CastleDefenseItemView[] defenseItems = castleEnterStateView.upgradeCombatView.defenseItems;
		for (int i = 0; i < defenseItems.Length; i++)
		{
			defenseItems[i].type = (CastleDefenseItemView.DefenseItemType)(i + 1);
		}
		// the VIP screen's tabs, in EVIPTab's order, as its prefab holds them
		VIPSwitchTabsContainer vipTabs = vipObj.TabsContainer;
		vipTabs.TabItems = new SwitchTabItem[] { vipTabs.transform.Find("Buy").GetComponent<VIPSwitchTabItem_Buy>(), vipTabs.transform.Find("Intro").GetComponent<VIPSwitchTabItem_Intro>(),
			vipTabs.transform.Find("Gift").GetComponent<VIPSwitchTabItem_Gift>(), vipTabs.transform.Find("Gacha").GetComponent<VIPSwitchTabItem_Gacha>() };
		foreach (SwitchTabItem tab in vipTabs.TabItems)
		{
			tab.TabsContainer = vipTabs;
		}
		// the language screen's list starts empty: the screen fills it
		settingLangView.options.Clear();
		// the home screen's settings button and its left button chain (inventory, inbox, gift box, ...)
		homePanel.gameObject.AddComponent<SettingButtonResponsor>();
		homePanel.gameObject.AddComponent<HomeButtonChain>();
		// the slot machine's three reels and its prizes, as its prefab holds them
		for (int i = 0; i < 3; i++)
		{
			slotMachineView.transform.Find("boxItem" + i).GetComponent<BoxItem>();
		}
		slotMachineView.transform.Find("prize").GetComponent<PrizeController>();
		// the magic boat's cards of 2 to 5 stars, as its prefab holds them
		for (int i = 0; i < 4; i++)
		{
			magicBoatView.transTargetView.Find("sigleCard" + i).GetComponent<SigleCard>();
		}
		// the guess-cards module's nine cards, as its prefab holds them
		for (int i = 0; i < 9; i++)
		{
			guessCardsModule.transform.Find("card" + i).GetComponent<GuessCards.GuessCardsItem>();
		}
		// the store's observer (KPay), as the scene holds it
		gameObject.AddComponent<StoreKitListener>();
		// the login form's forgot-password button
		settingView.BeforeLogin.AddComponent<ForgetPwdNew>();
		// the guild main screen's prefab holds its main page as a GuildMainPageView
		guildMainView.mainPageView = guildMainView.mainPageView.gameObject.AddComponent<GuildMainPageView>();
		// the deck manager's prefab holds a top bar for each edit mode, in DeckEditMode's order: the main party's shows its totals and saves it, the guild war's saves a stronghold's party
		System.Array.Resize(ref deckManagerPanel.tops, System.Enum.GetValues(typeof(DeckEditMode)).Length);
		for (int i = 0; i < deckManagerPanel.tops.Length; i++)
		{
			deckManagerPanel.tops[i] = deckManagerPanel.tops[i] ?? (DeckTopBaseInfo)deckManagerPanel.transform.Find("tops" + i).gameObject.AddComponent(i == (int)DeckEditMode.Normal ? typeof(DeckTopInfo)
				: i == (int)DeckEditMode.GvG ? typeof(DeckTopGvGInfo) : i == (int)DeckEditMode.DuelChallenge || i == (int)DeckEditMode.DuelFight ? typeof(DeckTopDuelInfo) : typeof(DeckTopBaseInfo));
		}
		// the foil result's prefab holds the card before and after, no second card (a foil has one)
		foilResultView.citem2 = null;
		// the deck editor's prefab holds one squad storage, its editor's, whose slots hold cards
		newDeckEditPanelView.storage = newDeckEditPanelView.editor.storage;
		newDeckEditPanelView.storage.template.AddComponent<StorageItem_Card>();
		OTAFabricSoundsManager.Init();
		OTAFabricSoundsManager.MarkPredesignedSoundInstances();
		Application.logMessageReceived += (condition, stackTrace, type) =>
		{
			if (UnityLogHandler != null)
			{
				UnityLogHandler(condition, stackTrace, type);
			}
		};
		DServerConnection.container = this;
		// a start opens the requests that a restart closed (MainMediator.RestartGame)
		DServerConnection.connectionEnabled = true;
		string server = PlayerPrefs.GetString(SERVER_SETTING, string.Empty);
		if (!string.IsNullOrEmpty(server))
		{
			ApplicationVO.serverDict[ApplicationVO.serverSelected] = server;
		}
	}

	/** The screens' panels: under RootPanel, each inactive until its screen opens. */
	MonoBehaviour[] Panels()
	{
		return new MonoBehaviour[]
		{
			homePanel, gachaPanel, boxGachaDialog, pvpResultView, questPanel, questingPanel,
			gachaSummary, bossListPanel, worldBossPanel, deckManagerPanel, EnhanceViewObj, shopPanel,
			settingView, bossFightingPanel, cardBrowserPanel, classView, deckEditPanel, newDeckEditPanelView,
			cardMergeResultPanel, getNewCardPanel, gachaAniPanel, ftePanel, factionPanel, factionDescPanel,
			storyBoardPanel, useItemPromptPanel, confirmDialogPanel, warningDialogPanel, playerInfoPanel, singleInputPanel,
			cardDetailPanel, levelUpAnimPanel, pointDispatchPanel, pointDispatchPopUpPanel, giftBoxPanel, pvEResultPanel,
			chatPanel, evolveSellView, sellCardView, CardEvolveView, cardEmbedView, cardDecomposeView,
			CardFoilView, evolveResultView, foilResultView, embedResultView, playerFightingPanel, upgradeCardAnimPanel,
			foilCardAnimPanel, versusAnimPanel, otaDownloadingPanel, arenaLobby, smallArenaView, kidView,
			settingSignUpView, kidRelogin, resetPwdView, helpView, settingLangView, appIRaterView,
			loginRewardView, userBanDialog, miniGameView, inboxPanelView, composeMailView, readMailView,
			readAttachMent, guildGateView, guildJoinView, guildCreateView, guildMainView, guildEditCrestView,
			guildBossView, guildBossResultView, chestGiftView, commonInfoView, castleWorldMapView, castleMarchingView,
			castleEnterStateView, castleBossView, castleSelectDifficultView, CastleStoryViewObj, buyMultiItemPanel, FriendRewardsViewObj,
			FriendRewardsIntroduceViewObj, InventoryViewObj, InventoryGlobalViewObj, SubscriptionRewardViewObj, InterstitialAdsViewObj, OTATextureDialogViewObj,
			targetGachaViewObj, DailyQuestViewObj, vipObj, vipLevelupObj, vipGetNewCardPanel, vipSummonDialPanel,
			towerMapViewObj, bossTowerViewMap, towerMapHelpView, GVGBattleResultViewObj, GVGAttackResultViewObj, guildDetailInfoView,
			arenaModeSelectionViewObj, tournamentSelectionViewObj, tournamentArenaViewObj, tournament3v3Obj, equipmentViewObj, equipmentUpgradeViewObj,
			monthlyCardViewObj, dailyRewardViewObj, verifyCodeViewObj, equipSacrifyViewObj, equipCleanUpViewObj, switchClassViewObj,
			gvgBattleResultViewNewObj, buildingOwnViewObj, buildingOppViewObj, buildingEditViewObj, gvgQuestingViewObj, guildBattleEntryViewObj,
			halloweenPrefabObj, christmasPrefabObj, serverMigrationObj, migrationObj, gamblingShopObj, photosObj, flagObj,
			cityEventSweepViewObj, cityEventSweepStopViewObj, secretAreaEntranceViewObj, secretAreaMapViewObj, zodiacViewObj, zodiacSealViewObj,
			dragonNestViewObj, dragonNestResultViewObj, questionView, playerBattleView, auctionView, battleReplayView,
			wheelWarArchiveView, prayerView, billBoardView, rankRewardPrefab, mazeView, dailyChestView,
			donateView, scratchCardsModule, cardsBingoView, eventCenterPanel, snowballFightModule, paymentPanel,
			slotMachineView, magicBoatView, guessCardsModule, offerToolView, beginnerOfferView,
		};
	}

	void Start()
	{
		ApplicationFacade.Instance.Startup(this);
		// the slot machine and the magic boat register their own mediators when they wake, as the scene's objects do
		foreach (MonoBehaviour panel in new MonoBehaviour[] { slotMachineView, magicBoatView })
		{
			panel.gameObject.SetActive(true);
			panel.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		EscapeResponseManager.CheckBackKey();
	}

	/** A level load takes the scene, and the game's facade and its game data with it. */
	void OnDestroy()
	{
		ApplicationFacade.Instance.OnDestroy();
		GDSProxy.onDestroy();
	}

	void onSecondTick()
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("ac_second_tick", null, this);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("ac_pause", pause, this);
		}
	}

	void OnApplicationQuit()
	{
		if (actionHandler != null)
		{
			actionHandler.handleAction("ac_quit_op", null, this);
		}
	}

	public void initPanel(MonoBehaviour panel, string name, bool active)
	{
		panel.transform.parent = RootPanel.transform;
		panel.name = name;
		panel.gameObject.SetActive(active);
	}

	/** The GvG screens come in their own prefab, loaded under the root panel on first use. */
	public void loadGvGPrefabs()
	{
		if (gvgPrefabs == null)
		{
			gvgPrefabs = NGUITools.AddChild(RootPanel.gameObject, Resources.Load("Prefabs/GvG/GvGPrefabs") as GameObject);
			// the prefab holds the guild base screen, heard by its mediator
			GvGBaseView baseView = gvgPrefabs.GetComponent<GvGBaseView>();
			initPanel(baseView, "gvgBaseView", false);
			ApplicationFacade.Instance.RegisterMediator(new GvGBaseMediator(baseView));
		}
	}

	/** Past 100 the loading bar is full: the loading screen closes and the preloading is over. */
	public void setLoadPercent(int percent)
	{
		loadPercentLabel.text = Mathf.Min(percent, 100) + "%";
		if (percent > 100)
		{
			ignoreConnecting = false;
			LoadingScene.SetActive(false);
			ApplicationFacade.Instance.SendNotification("pre_loading_finished");
		}
	}

	public void ShowHintMsg(ServerTipMsg msg)
	{
		hintLabel.text = msg.param == null ? DataStr.getString(msg.msg) : DataStr.getString(msg.msg, msg.param);
	}

	/** The terms of service: once the player agrees, the loading goes on. */
	public void ShowToSView()
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("tos.content"), DataStr.getString("tos.title"), ConfirmationVO.BUTTON_OK,
			yes => ApplicationFacade.Instance.SendNotification("PRE_GDS_STRING_OK"));
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	/** Asks whether the player's data moves to the world tarWorldId. */
	public void ShowServerMigration(int tarWorldId, ConfirmationVO.ConfirmCallback callback)
	{
		ShowMigration(tarWorldId, ConfirmationVO.BUTTON_OK_CANCEL, callback);
	}

	/** Tells that the player's data must move to the world tarWorldId. */
	public void ShowForceServerMigration(int tarWorldId, ConfirmationVO.ConfirmCallback callback = null)
	{
		ShowMigration(tarWorldId, ConfirmationVO.BUTTON_OK, callback);
	}

	void ShowMigration(int tarWorldId, int buttons, ConfirmationVO.ConfirmCallback callback)
	{
		string world = DataStr.getString("world.name." + tarWorldId);
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("datamigration.window.01", world), string.Empty, buttons, callback);
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	/** Shows the connecting sign while requests wait; false when the requests are to be dropped. */
	public static bool ShowConnecting(bool show = true, ConfirmationVO.ConfirmCallback retry = null, IDictionary<string, string> dic = null)
	{
		connectingCount = Mathf.Max(0, connectingCount + (show ? 1 : -1));
		if (_instance != null)
		{
			_instance.connecting.SetActive(connectingCount > 0 && !ignoreConnecting);
		}
		return DServerConnection.connectionEnabled;
	}

	public delegate void TimeoutDelegate();

	public static void ShowScreenMask(bool showmask = true, bool modal = false, bool grey = false, object dic = null, object tw = null, float opacity = 0.6f)
	{
		ShowScreeMaskWhitCounter(_instance, showmask, modal, 0f, opacity);
	}

	/** The mask stays while any owner still asks for it; a tap on it calls the last owner's handler. */
	public static void ShowScreeMaskWhitCounter(object owner, bool show, bool modal = false, float delay = 0f, float alpha = 0.7f, TimeoutDelegate onTap = null)
	{
		if (show)
		{
			maskOwners.Add(owner);
			maskTap = onTap;
		}
		else
		{
			maskOwners.Remove(owner);
		}
		if (_instance != null)
		{
			_instance.screenMask.SetActive(maskOwners.Count > 0);
			UIEventListener.Get(_instance.screenMask).onClick = go =>
			{
				if (maskTap != null)
				{
					maskTap();
				}
			};
		}
	}

	public static void DisableTouch(bool disable)
	{
		if (_instance != null)
		{
			_instance.touchMask.SetActive(disable);
			if (_instance.actionHandler != null)
			{
				_instance.actionHandler.handleAction("ac_touch_enabled", disable, _instance);
			}
		}
	}

	/** Sets the touch state after the delay, or at once when there is none. */
	public static void DisableTouch(bool disable, float delay)
	{
		if (delay <= 0f)
		{
			DisableTouch(disable);
			return;
		}
		_instance.StartCoroutine(DisableTouchLater(disable, delay));
	}

	static System.Collections.IEnumerator DisableTouchLater(bool disable, float delay)
	{
		yield return new WaitForSeconds(delay);
		DisableTouch(disable);
	}

	public static void DisableTouchForAWhile(float seconds)
	{
		DisableTouch(true);
		_instance.CancelInvoke("EnableTouch");
		_instance.Invoke("EnableTouch", seconds);
	}

	void EnableTouch()
	{
		DisableTouch(false);
	}

	/** The screen covered and uncovered again over the time (the castle march's new destination). */
	System.Collections.IEnumerator FadeInAndOut(float time)
	{
		return ScreenFadeOut(time);
	}

	/** The screen covered, the cover taken away after the time (the castle entered). */
	System.Collections.IEnumerator ScreenFadeOut(float time)
	{
		ShowScreeMaskWhitCounter("ScreenFade", true, true);
		yield return new WaitForSeconds(time);
		ShowScreeMaskWhitCounter("ScreenFade", false);
	}

	public const string DEFAULT_BACKGROUND = "Bg/bg_deck";

	public static void SetBackground(string path = null)
	{
		if (fixedBackground)
		{
			return;
		}
		lastBGPath = path;
		_instance.background.mainTexture = path == null ? null : Resources.Load(path, typeof(Texture2D)) as Texture2D;
	}

	public static void SetDefaultBackGround()
	{
		SetBackground(DEFAULT_BACKGROUND);
	}

	/** A fixed background stays while modules change theirs. */
	public static void SetFixedBackground(bool fix)
	{
		fixedBackground = fix;
	}

	public static void ClearFixedBackground()
	{
		fixedBackground = false;
		SetBackground(null);
	}

	public static void SetCameraClearFlags(CameraClearFlags flags)
	{
		_instance.mCamera.clearFlags = flags;
	}

	public void Shake(float time)
	{
		iTween.ShakePosition(RootPanel.gameObject, iTween.Hash("amount", new Vector3(0.02f, 0.02f, 0f), "time", time));
	}

	public static void ShowTooltip(string text, Transform at, Vector3 offset)
	{
		_instance.tooltipLabel.text = text;
		_instance.tooltipLabel.transform.position = at.position;
		_instance.tooltipLabel.transform.localPosition += offset;
		_instance.tooltipLabel.gameObject.SetActive(true);
	}

	public static void HideTooltip()
	{
		_instance.tooltipLabel.gameObject.SetActive(false);
	}

	public static PlayerInfo GetPlayerInfo()
	{
		return PlayerInfoProxy.Instance().data;
	}

	public static void JNativeQuitGame()
	{
		Application.Quit();
	}

	public static void SetOTABackground(string name, bool show = true)
	{
		lastBGPath = name;
		_instance.background.gameObject.SetActive(show);
	}

	public static void HideSideBar(bool now = false, UIEventListener.VoidDelegate cb = null)
	{
		HideSideBarParam param = new HideSideBarParam();
		param.bNow = now;
		param.bHideBuyMore = true;
		param.cb = cb;
		ApplicationFacade.Instance.SendNotification("hideSideToolBar", param);
	}

	public static void MoveDownSidebar(UIEventListener.VoidDelegate cb = null)
	{
		HideSideBar(false, cb);
	}

	public static void MoveUpSideBar(string menu)
	{
		ApplicationFacade.Instance.SendNotification("showSideToolBar", menu);
	}

	public static void SetCameraBackGround(Color color)
	{
		_instance.mCamera.backgroundColor = color;
	}

	public void ShowDailyQuest(DailyQuestVO vo)
	{
		DailyQuestViewObj.gameObject.SetActive(true);
		DailyQuestViewObj.SendMessage("SetContent", vo, SendMessageOptions.DontRequireReceiver);
	}

	/** The city event's grade reward that the score reached: shown, then onClosed goes on. */
	public static void ShowCityEventScoreReward(QuestRewardNewVO reward, int score, int itemId, Transform parent, Action onClosed)
	{
		ConfirmationVO vo = new ConfirmationVO(DataStr.getString("cityEvent.score.reward", score), string.Empty, ConfirmationVO.BUTTON_OK,
			yes =>
			{
				if (onClosed != null)
				{
					onClosed();
				}
			});
		ApplicationFacade.Instance.SendNotification("showConfirmation", vo);
	}

	public static void ShowCastleStory()
	{
		ApplicationFacade.Instance.SendNotification(NameHelper.module_castle_story);
	}

	/** Back from a battle on the castle map: the map takes the focus again. */
	public void MapFocusIn()
	{
		ApplicationFacade.Instance.SendNotification(NameHelper.focus_city_on_map);
	}

	public static void EnableSideButtonByTag(string tag, bool enable)
	{
		ApplicationFacade.Instance.SendNotification("enable_side_bar", new SideButtonActionVO(tag, enable));
	}

	/** Takes the screen into screenCapture, then calls back. */
	public static void CaptureCamera(Action finishCallback)
	{
		screenCapture = new Texture2D(Screen.width, Screen.height);
		if (finishCallback != null)
		{
			finishCallback();
		}
	}

	public static void ShowTransition(bool show)
	{
		ModuleTransitionView.Show(show);
	}

	public static void ActiveApBp(bool active)
	{
		_instance.apBp.SetActive(active);
	}

	public static void AddLog(string log)
	{
		Debug.Log(log);
	}

	public static class BuildTargetPlatform
	{
		public static string GetStreamingPath()
		{
			return Application.streamingAssetsPath + "/";
		}
	}
}
