/*
 * Wires the picture screen to the mediator base: a picture list pushes the screen and fills it,
 * the view's select and close actions are handled here, and a save confirmation pops the screen
 * only while it is active.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * The avatar pictures screen, opened by "module_photos" (the PhotosInfoVO of PlayerInfoProxy.GetPhotosInfo,
 * AvatarService.getAvatarInfo, unlocked first): choosing an unlocked picture saves it through
 * PlayerInfoProxy.SavePhoto (AvatarService.setAvatarCard); "module_save_photo_ok" closes the screen.
 */
public class PhotosMediator : GameModuleMediator
{
	public new const string NAME = "PhotosMediator";

	public PhotosMediator(PhotosView view) : base(NAME, view)
	{
		// Makes this mediator the view's action handler; PhotosView calls handleAction on it for
		// every click, so it must be set before any click.
		view.actionHandler = this;
	}

	public PhotosView photosView
	{
		get { return ViewComponent as PhotosView; }
	}

	public override string GetModuleName()
	{
		return "module_photos";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_photos");
		list.Add("module_save_photo_ok");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_photos":
				// The body must be a PhotosInfoVO, since vo.avatar is read without a null check.
				PhotosInfoVO vo = notification.Body as PhotosInfoVO;
				Push(false);
				photosView.SetContent(vo.avatar);
				break;
			case "module_save_photo_ok":
				// A confirmation that arrives while isActive is false leaves the module stack
				// alone.
				if (isActive)
				{
					Pop(true);
				}
				break;
		}
	}

	public override void OnModuleSwitchedIn()
	{
		MainContainer.SetBackground("Bg/bg_deck");
	}

	public override void handleAction(string action, object data, object sender)
	{
		switch (action)
		{
			case PhotosView.AC_SELECT:
				// data is the boxed card id that PhotosView passes, so it unboxes to int.
				inforProxy.SavePhoto((int)data);
				break;
			case PhotosView.AC_CLOSE:
				Pop(true);
				break;
		}
	}
}
