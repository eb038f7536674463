using Xunit;

namespace Game.Tests
{
	/** The jobs of the areas `shop_payment_vip` and `gacha_auction_minigames`, run from the home screen. */
	[Collection("Start")]
	public class ShopGachaTests
	{
		const string VIP = "MainContainer/RootPanel/vipObj";

		readonly StartFixture start;

		public ShopGachaTests(StartFixture start)
		{
			this.start = start;
			start.errors.seen.Clear();
		}

		[Fact]
		public void VIPBadgeOpensTheIntrosWithTheLevels()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("GameService.vipIntroInfo"));
			string shown = start.Show(VIP + "/TabsContainer/Intro/ListRootTable");
			Assert.Contains("Icon sprite=vip_rules_icon", shown);
			Assert.Contains("Icon sprite=vip_lv_09", shown);
			Assert.Contains("VIPLV label=\"@_vip.chrome.level (0)\"", start.Show(VIP));
			start.Home();
		}

		[Fact]
		public void VIPBuyTabShowsThePacksAndBuysTheChosenOne()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Buy/buttonForVip");
			start.host.Wait(0.5f);
			string packs = start.Show(VIP + "/TabsContainer/Buy/PacksContent/PacksRoot");
			Assert.Contains("lb_price label=\"300\"", packs);
			Assert.Contains("lb_own label=\"@_item.youinventoryhave [ff8800]1[-]\"", packs);
			start.host.Send(VIP + "/TabsContainer/Buy/PacksContent/PacksRoot/PackPrefab(Clone)[0]", "Buy", null);
			start.host.Wait(0.5f);
			Assert.Contains("itemId=7", start.Sent("GameService.vipBuyVip"));
			start.Home();
		}

		[Fact]
		public void VIPGiftTabShowsTheWeeklyGiftOfEachLevel()
		{
			start.Home();
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Gift");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("GameService.vipGiftInfo"));
			string gifts = start.Show(VIP + "/TabsContainer/Gift/WeeklyGiftView/PacksRoot");
			Assert.Contains("TitleLabel label=\"@_vip.gift.text.requiredlevel (1)\"", gifts);
			Assert.Contains("number label=\"x3\"", gifts);
			start.Home();
		}

		[Fact]
		public void VIPWeeklyGiftIsClaimedByAVIPPlayer()
		{
			start.Home();
			PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
			player.VIPLV = 1;
			player.VIPLeftSecs = 86400;
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Gift");
			start.host.Wait(0.5f);
			start.host.Click(VIP + "/TabsContainer/Gift/WeeklyGiftView/ClaimTrigger");
			start.host.Wait(0.5f);
			player.VIPLV = 0;
			player.VIPLeftSecs = 0;
			Assert.NotNull(start.Sent("GameService.vipDrawWeeklyGift"));
			Assert.Contains("desc label=\"@_vip.gift.receivesuccess\"", start.Show("MainContainer/RootPanel/confirmDialogPanel"));
			start.host.Send("MainContainer/RootPanel/confirmDialogPanel", "OnClickOK", null);
			start.Home();
		}

		[Fact]
		public void VIPMonthlyGiftClaimRevealsItsCard()
		{
			start.Home();
			PlayerInfo player = PlayerInfoProxy.GetPlayerInfo();
			player.VIPLV = 2;
			player.VIPLeftSecs = 86400;
			player.VIPEXPOfLV = 100;
			start.host.Send("MainContainer/RootPanel/homePanel", "onVIPClick", null);
			start.host.Click(VIP + "/TabsContainer/Gift");
			start.host.Wait(0.5f);
			start.host.Click(VIP + "/TabsContainer/Gift/MonthlyGiftView/ClaimTrigger");
			start.host.Wait(0.5f);
			player.VIPLV = 0;
			player.VIPLeftSecs = 0;
			player.VIPEXPOfLV = 0;
			Assert.NotNull(start.Sent("GameService.vipDrawMonthlyGift"));
			Assert.Contains("lb_name label=\"@_card.name.22\"", start.Show("MainContainer/RootPanel/vipGetNewCardPanel/cardHolder"));
			start.Home();
		}

		[Fact]
		public void GachaButtonListsTheGachasOneAtATime()
		{
			start.Home();
			start.host.Click("MainContainer/RootPanel/toolBarPanel/train/template(Clone)[7]");
			start.host.Wait(0.5f);
			Assert.NotNull(start.Sent("GachaService.getGachas"));
			Assert.Contains("costLabel label=\"50 gems\"", start.Show("MainContainer/RootPanel/gachaPanel"));
			start.host.Click("MainContainer/RootPanel/gachaPanel/nextButton");
			Assert.Contains("gachaLabel label=\"102\"", start.Show("MainContainer/RootPanel/gachaPanel"));
			start.Home();
		}

		[Fact]
		public void TargetCardChosenForAGachaShowsOnTheGachaScreen()
		{
			start.Home();
			start.host.Click("MainContainer/RootPanel/toolBarPanel/train/template(Clone)[7]");
			start.host.Wait(0.5f);
			start.host.Click("MainContainer/RootPanel/gachaPanel/nextButton");
			start.host.Click("MainContainer/RootPanel/gachaPanel/targetButton");
			start.host.Wait(0.5f);
			Assert.Contains("gachaId=102", start.Sent("GachaService.getTargetGacha"));
			Assert.Contains("lb_name label=\"@_card.name.21\"", start.Show("MainContainer/RootPanel/targetGachaViewObj/selectedCard"));
			start.host.Send("MainContainer/RootPanel/targetGachaViewObj", "OnConfirmClick", null);
			start.host.Wait(0.2f);
			Assert.Contains("targetLabel label=\"@_card.name.21\"", start.Show("MainContainer/RootPanel/gachaPanel"));
			start.Home();
		}

		[Fact]
		public void VIPTabsAnswerByTheirPlaceWhileTheScreenIsClosed()
		{
			start.Home();
			ApplicationFacade.Instance.SendNotification(NotificationConstants.GAME_TICK);
			VIPSwitchTabsContainer tabs = MainContainer._instance.vipObj.TabsContainer;
			Assert.IsType<VIPSwitchTabItem_Buy>(tabs.GetTab(VIPSwitchTabsContainer.EVIPTab.Buy));
			Assert.IsType<VIPSwitchTabItem_Gacha>(tabs.GetTab(VIPSwitchTabsContainer.EVIPTab.Gacha));
			Assert.Same(tabs, tabs.GetTab(VIPSwitchTabsContainer.EVIPTab.Gift).TabsContainer);
		}

		[Fact]
		public void VIPExperienceShowsAsAPercentWithUpToTwoDecimals()
		{
			Assert.Equal("50", VIPMainPage.Get1FactionFloatString(50f));
			Assert.Equal("12.5", VIPMainPage.Get1FactionFloatString(12.5f).TrimEnd('0'));
			Assert.Equal("33.33", VIPMainPage.Get1FactionFloatString(100f / 3));
		}
	}
}
