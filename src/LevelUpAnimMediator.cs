/*
 * Shows the level-up screen each time the module notification arrives: it pushes the module, fills
 * the view from the PlayerInfo in the body, and plays the level-up sound. A tap on the view, wired
 * in the constructor, pops the module again.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/**
 * The level-up screen: "module_level_up_anim" (the new PlayerInfo) from PlayerInfoProxy.LevelUpEventProcess,
 * after a battle, an item or an auto exploration; a tap closes it.
 */
public class LevelUpAnimMediator : ModuleMediator
{
	public new const string NAME = "LevelUpAnimMediator";

	public LevelUpAnimMediator(LevelUpAnimView view) : base(NAME, view)
	{
		view.onClickHandler = OnClose;
	}

	public LevelUpAnimView levelUpAnimView
	{
		get
		{
			return ViewComponent as LevelUpAnimView;
		}
	}

	public override string GetModuleName()
	{
		return NameHelper.module_level_up_anim;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add(NameHelper.module_level_up_anim);
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case NameHelper.module_level_up_anim:
				Push(true);
				// The view reads the new level, maximum stamina and mana, and points from this
				// body.
				levelUpAnimView.SetContent(notification.Body as PlayerInfo);
				SoundHelper.PlaySFX("SFX/LevelUp");
				break;
		}
	}

	public void OnClose(GameObject obj)
	{
		Pop();
	}
}
