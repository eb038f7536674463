/*
 * Shows the castle boss and sends fights for it through CastleSiegeProxy. Boss data pushes the
 * module if needed and fills the view; battle data starts the fight view and its music. View
 * actions reach handleAction: BeginFight stores the chosen difficulty, which ContinueFight and
 * ReEnterBoss reuse with the stored boss data. At battle end the winner field picks the win or
 * defeat result.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PrivetorLab.Core;

/**
 * The castle boss (ac_fight_boss of the castle's state screen): pick a difficulty and fight it, fight on after
 * a defeat, or leave back to the castle.
 */
public class CastleBossMediator : GameModuleMediator
{
	public const string NAME = "CastleBossMediator";

	/// <summary>
	/// The latest "module_castle_boss" body; fights and re-entry use its castle.
	/// </summary>
	private CastleBossVO bossData;
	private GuildBossBattle battleData;
	/// <summary>
	/// Kept from BeginFight so ContinueFight fights the same difficulty.
	/// </summary>
	private ChildBossVO childBossData;

	public CastleBossMediator(CastleBossView view) : base(NAME, view)
	{
		view.actionHandler = this;
		view.pkEndHandler += OnBattleEnd;
		view.onViewEvent = OnViewEvent;
	}

	public CastleBossView castleBossView
	{
		get { return ViewComponent as CastleBossView; }
	}

	public CastleSiegeProxy castleProxy
	{
		get { return Facade.RetrieveProxy(CastleSiegeProxy.NAME) as CastleSiegeProxy; }
	}

	public override string GetModuleName()
	{
		return "module_castle_boss";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_castle_boss");
		list.Add("module_castle_boss_battle");
		return list;
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground(null);
		MainContainer.HideSideBar(true);
		SoundHelper.StopBG();
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_castle_boss":
				bossData = notification.Body as CastleBossVO;
				if (!isActive)
				{
					Push(false);
				}
				castleBossView.SetContent(bossData);
				break;
			case "module_castle_boss_battle":
				battleData = notification.Body as GuildBossBattle;
				castleBossView.SetBattle(battleData);
				// The battle music loops until another background track replaces it.
				SoundHelper.PlayBG("MUS/Siege/LordAttack", true, 1);
				break;
		}
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case "BeginFight":
				childBossData = data as ChildBossVO;
				// The last argument is 0 for a first fight here and 1 for ContinueFight.
				castleProxy.FightCastleBoss(bossData, childBossData, 0);
				break;
			case "ContinueFight":
				castleProxy.FightCastleBoss(bossData, childBossData, 1);
				break;
			case "ReEnterBoss":
				// The reply comes back as "module_castle_boss" and refills the screen in place, as
				// the module is already active.
				castleProxy.ViewCastleBoss(bossData.castleId);
				break;
			case "QuitBoss":
				Pop(true);
				break;
			case "LevelUpProcess":
				PlayerInfoProxy.Instance().LevelUpEventProcess();
				break;
		}
	}

	public void OnBattleEnd(object sender, SimpleEventArgs args)
	{
		// Any winner other than "self" shows the defeat result.
		if (battleData.battle.winner == "self")
		{
			castleBossView.ShowWinResult(battleData);
		}
		else
		{
			castleBossView.ShowDefeatedResult(battleData);
		}
	}

	/** After each battle event the view asks to show what dropped; it answers "EndItemAnim" when done. */
	public void OnViewEvent(string e)
	{
		switch (e)
		{
			case "dropItem":
				// Only "dropItem" is handled; other view events are ignored.
				castleBossView.PlayItemAnim();
				break;
		}
	}
}
