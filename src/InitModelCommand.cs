/*
 * Builds every model proxy once and registers each with the facade. Commands and mediators then
 * fetch them by name through RetrieveProxy, as the error and module stack commands do with
 * ModuleStackProxy, PlayerPrefsProxy and HomeProxy. Because the others depend on these lookups,
 * this command has to run before any command that retrieves a proxy.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PrideRo;

public class InitModelCommand : SimpleCommand
{
	public override void Execute (INotification notification)
	{
		base.Execute (notification);

		// Registering a proxy with PureMVC also runs its OnRegister hook, so these calls run in
		// listed order. A proxy that looks up another one during registration can only find those
		// registered above it, so reordering this list can change what is available at that point.
		Facade.RegisterProxy(new ApplicationProxy());
		Facade.RegisterProxy(new ServerProxy ());
		Facade.RegisterProxy(new QuestProxy());
		Facade.RegisterProxy(new HomeProxy ());
		Facade.RegisterProxy(new GachaProxy ());
		Facade.RegisterProxy(new VersusProxy ());
		Facade.RegisterProxy(new BossProxy());
		Facade.RegisterProxy(new WorldBossProxy());
		Facade.RegisterProxy(new DeckProxy());
		Facade.RegisterProxy(new MenuProxy());
		Facade.RegisterProxy(new MergeProxy());
		Facade.RegisterProxy(new ItemProxy());
		// RetrieveProxy returns null for a name that was never registered, and the as-casts in the
		// commands would then give null; each proxy those commands retrieve by name must appear in
		// this list.
		Facade.RegisterProxy(new PlayerPrefsProxy ());
		Facade.RegisterProxy(new PaymentProxy());
		Facade.RegisterProxy(new ModuleStackProxy());
		Facade.RegisterProxy(new FTEProxy());
		Facade.RegisterProxy(new PlayerInfoProxy());
		Facade.RegisterProxy(new PVPProxy());
		Facade.RegisterProxy(new TournamentProxy());
		Facade.RegisterProxy(new EvolveProxy());
		Facade.RegisterProxy(new GiftBoxProxy());
		Facade.RegisterProxy(new SecretaryProxy());
		Facade.RegisterProxy(new GameMessageProxy());
		Facade.RegisterProxy(new SimulatorProxy());
		Facade.RegisterProxy(new CardProxy());
		Facade.RegisterProxy(new HelpProxy());
		Facade.RegisterProxy(new SoundProxy());
		Facade.RegisterProxy(new OpenIdProxy());
		Facade.RegisterProxy(new MiniGameProxy());
		Facade.RegisterProxy(new InboxProxy());
		Facade.RegisterProxy(new GuildProxy());
		Facade.RegisterProxy(new GuildBossProxy());
		Facade.RegisterProxy(new SodaProxy());

		Facade.RegisterProxy(new CastleSiegeProxy());
		Facade.RegisterProxy(new AchievementProxy());
		Facade.RegisterProxy(new ZodiacProxy());
		Facade.RegisterProxy (new EventCenterProxy ());
		Facade.RegisterProxy (new OfferToolProxy ());
		Facade.RegisterProxy (new FriendRewardsProxy ());
		// The facade keeps one proxy per name, so if two proxies here report the same name, the
		// later registration replaces the earlier one.
		Facade.RegisterProxy(new SubscriptionRewardProxy());
		Facade.RegisterProxy(new InterstitialAdsProxy());
		Facade.RegisterProxy(new GoogleQuestProxy());
		Facade.RegisterProxy(new VIPProxy());
		Facade.RegisterProxy(new DailyQuestProxy());
		Facade.RegisterProxy(new BIProxy());
		Facade.RegisterProxy(new TowerMapProxy());
		Facade.RegisterProxy(new GeneralLeaderboardProxy());
		Facade.RegisterProxy(new BossTowerMapProxy());
		// Proxies from other namespaces are written fully qualified instead of being imported.
		Facade.RegisterProxy(new NewBossTower.NewBossTowerProxy());
		Facade.RegisterProxy(new GvGProxy());
		Facade.RegisterProxy(new NewGvGProxy());
		Facade.RegisterProxy(new GVGQuestProxy());		
		Facade.RegisterProxy(new ClassesProxy());
		Facade.RegisterProxy(new EquipmentProxy());
		Facade.RegisterProxy(new VerifyCodeProxy());
		Facade.RegisterProxy(new FestivalProxy());
		Facade.RegisterProxy(new GamblingShopProxy());
		Facade.RegisterProxy(new CityEventSweepProxy());
		Facade.RegisterProxy(new SecretAreaProxy());
		Facade.RegisterProxy(new DragonNestProxy());
		Facade.RegisterProxy(new MagicBoatProxy());
		Facade.RegisterProxy(new QuestionnarieProxy());
		Facade.RegisterProxy(new SlotMachineProxy());
		Facade.RegisterProxy(new PlayerBattleProxy());
		Facade.RegisterProxy(new AuctionProxy());
		Facade.RegisterProxy(new BattleReplayProxy());
		Facade.RegisterProxy(new CardPrayerProxy());
		Facade.RegisterProxy(new MazeProxy());
		Facade.RegisterProxy(new DailyChestProxy());
		Facade.RegisterProxy(new DonateCardsProxy());
		Facade.RegisterProxy(new ScratchCardsProxy());
		Facade.RegisterProxy(new CardsBingoProxy());
		Facade.RegisterProxy(new AnniversaryGiftProxy());
		Facade.RegisterProxy(new HalloweenProxy());
        Facade.RegisterProxy(new Fenverix.Migration.MigrationProxy());
        Facade.RegisterProxy(new Fenverix.RandomAreana.RandomArenaProxy());
        Facade.RegisterProxy(new Fenverix.Alchemy.AlchemyProxy());
        Facade.RegisterProxy(new Fenverix.MagicForest.MagicForestProxy());
        Facade.RegisterProxy(new Fenverix.Model.TeamEditorProxy());
        // AntiCheatProxy is the only proxy here given its name through its constructor; all the
        // others rely on the name their own constructors set.
        Facade.RegisterProxy(new Fenverix.AntiCheat.AntiCheatProxy("AntiCheatProxy"));
    }

	private void InitCommandReflection() {
	}
}
