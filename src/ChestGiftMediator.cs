/*
 * Reuses the guild chest gift view for chest results: the GiftBoxResultVO that arrives with the
 * module's own notification is wrapped as the guildChest of a GuildChestItemsVO, then the module
 * is pushed and the view is filled, and OK pops it again.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Shows what the opened chests gave (GiftBoxResultVO, sent by GiftBoxView) over the current screen; OK closes it.
 */
public class ChestGiftMediator : ModuleMediator
{
	public new const string NAME = "ChestGiftMediator";

	public ChestGiftMediator(GuildChestGiftView view) : base(NAME, view)
	{
		view.onOKClick = () =>
		{
			Pop(true);
		};
	}

	public GuildChestGiftView innerView
	{
		get { return ViewComponent as GuildChestGiftView; }
	}

	public override string GetModuleName()
	{
		return "module_chest_gift";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		// The module listens for its own module name, which is how it gets opened.
		list.Add(GetModuleName());
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		if (notification.Name == GetModuleName())
		{
			GiftBoxResultVO result = notification.Body as GiftBoxResultVO;
			// A body that is missing or is not a GiftBoxResultVO is ignored, so nothing is pushed.
			if (result != null)
			{
				GuildChestItemsVO vo = new GuildChestItemsVO();
				vo.guildChest = result;
				Push(false);
				innerView.gameObject.SetActive(true);
				innerView.SetContent(vo);
			}
		}
	}
}
