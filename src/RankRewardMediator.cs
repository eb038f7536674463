/*
 * Mediator registered as "rankreward". It creates a PlayerBattleRewardView from a prefab on the
 * first "show_view", then reuses it for later shows. "set_content" and "game_tick" reach the view
 * only while it exists and is active in the hierarchy, so earlier ones are dropped. Page toggles
 * from the view are re-raised as ints through TogglerSelected, and closing the view pops the
 * mediator. WorldBossConfig and RandomArenaConfig build preset configurations.
 */
using System;
using PureMVC.Interfaces;
using UnityEngine;

public class RankRewardMediator : ModuleMediator
{
	public const string NAME = "rankreward";

	public const string SHOW_VIEW = "show_view";

	public const string SET_CONTENT = "set_content";

	private readonly PlayerBattleRewardView _viewPrefab;

	private PlayerBattleRewardView _view;

	public Action<int> TogglerSelected;

	/// <summary>
	/// The argument is kept as a prefab and is instantiated only by CreateView.
	/// </summary>
	public RankRewardMediator(PlayerBattleRewardView view)
		: base("rankreward", null)
	{
		_viewPrefab = view;
	}

	public override string GetModuleName()
	{
		return "rankreward";
	}

	public override global::System.Collections.Generic.IList<string> ListNotificationInterests()
	{
		global::System.Collections.Generic.IList<string> iList = base.ListNotificationInterests();
		iList.Add("show_view");
		iList.Add("set_content");
		iList.Add("game_tick");
		return iList;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
		case "show_view":
		{
			// A body of another type arrives at SetConfig as null.
			RankRewardConfig viewConfig = notification.Body as RankRewardConfig;
			ShowView(viewConfig);
			// Push runs after the view is configured and shown.
			Push(true);
			break;
		}
		case "set_content":
		{
			RankeRewardVo content = notification.Body as RankeRewardVo;
			if (_view != null && _view.gameObject.activeInHierarchy)
			{
				_view.SetContent(content);
			}
			break;
		}
		case "game_tick":
			if (_view != null && _view.gameObject.activeInHierarchy)
			{
				_view.GameTick();
			}
			break;
		}
	}

	private PlayerBattleRewardView CreateView()
	{
		// Clones the prefab as a child of the main container's root panel.
		GameObject gameObject = NGUITools.AddChild(MainContainer._instance.RootPanel.gameObject, _viewPrefab.gameObject);
		PlayerBattleRewardView component = gameObject.GetComponent<PlayerBattleRewardView>();
		Vector3 localPosition = component.transform.localPosition;
		// Forces z to -300, whatever z the prefab had.
		localPosition.z = -300f;
		component.transform.localPosition = localPosition;
		// Handlers are attached once per instance, because CreateView runs only while _view is
		// null.
		component.PageToggleSelected += PageToggleSelected;
		component.OnCloseView += ViewClose;
		ViewComponent = component;
		return component;
	}

	private void ShowView(RankRewardConfig viewConfig)
	{
		// Later shows reuse the same instance and only reapply the config.
		if (_view == null)
		{
			_view = CreateView();
		}
		_view.SetConfig(viewConfig);
		_view.ShowIn(true);
	}

	private void PageToggleSelected(PlayerBattleRewardPageType pageTpye)
	{
		if (TogglerSelected != null)
		{
			// The enum is passed as its integer value; nothing happens when no listener is
			// attached.
			TogglerSelected((int)pageTpye);
		}
	}

	private void ViewClose()
	{
		Pop(true);
	}

	public RankRewardConfig WorldBossConfig()
	{
		RankRewardConfig rankRewardConfig = new RankRewardConfig();
		rankRewardConfig.leftToggleText = new string[3]
		{
			"worldBoss.Information.myChest",
			"worldBoss.button.killboss",
			"worldBoss.Information.guildChest"
		};
		rankRewardConfig.descriptionText = new string[3]
		{
			"worldBoss.rankHelp.myChest",
			"worldBoss.rankHelp.killBoss",
			"worldBoss.rankHelp.guildChest"
		};
		// Null arrays make GetSpriteName return null with the flag false for every tab.
		rankRewardConfig.rankSpriteName = null;
		rankRewardConfig.isOtaIcon = null;
		rankRewardConfig.rankPointText = new string[3]
		{
			"worldBoss.button.chest",
			"worldBoss.button.killBoss",
			"worldBoss.button.chest"
		};
		return rankRewardConfig;
	}

	/// <summary>
	/// Static preset that fills only the description and point keys; toggle texts, sprite names and
	/// icon flags stay null.
	/// </summary>
	public static RankRewardConfig RandomArenaConfig()
	{
		RankRewardConfig result = new RankRewardConfig
		{
			descriptionText = new string[1]
			{
				"Deathmatch.rank.desc"
			},
			rankPointText = new string[1]
			{
				"Deathmatch.rank.scores"
			}
		};
		return result;
	}
}
