/*
 * Runs the quick class switch. "menu_option_switch_class" asks ClassesProxy for the class info.
 * "module_switch_class" records the selected class, pushes the view if it is not active and shows
 * the VO. "module_switch_class_finish" pops the view if it is active. Clicking a class asks the
 * proxy to switch, unless it is the current class, which only closes.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

/**
 * Quick class switch, opened by a click on an equipment table ("menu_option_switch_class"):
 * shows the current class, sets the one picked and closes; the equipment screen reloads on return.
 */
public class SwitchClassMediator : ModuleMediator
{
	public new const string NAME = "SwitchClassMediator";

	/// <summary>
	/// This is the class id from the last "module_switch_class" body. It stays 0 until then, and
	/// the view's buttons send 1 to 4, so a click before that always requests a switch.
	/// </summary>
	private int currentClass;

	public SwitchClassMediator(SwitchClassView view) : base(NAME, view)
	{
		view.OnClassClick += OnClassClick;
		view.OnCloseClick += () =>
		{
			Pop(true);
		};
	}

	public SwitchClassView innerView
	{
		get { return ViewComponent as SwitchClassView; }
	}

	public ClassesProxy classesProxy
	{
		get { return Facade.RetrieveProxy(ClassesProxy.NAME) as ClassesProxy; }
	}

	public override string GetModuleName()
	{
		return ModuleID.SWITCH_CLASS;
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("menu_option_switch_class");
		list.Add("module_switch_class");
		list.Add("module_switch_class_finish");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "menu_option_switch_class":
				classesProxy.GetSimpleClassInfo();
				break;
			case "module_switch_class":
				SimpleClassVO vo = notification.Body as SimpleClassVO;
				currentClass = vo.selectedClass;
				// The isActive check keeps a repeated info notification from pushing the module a
				// second time.
				if (!isActive)
				{
					Push(false);
				}
				innerView.SetContent(vo);
				break;
			case "module_switch_class_finish":
				if (isActive)
				{
					Pop(true);
				}
				break;
		}
	}

	private void OnClassClick(int classId)
	{
		if (classId == currentClass)
		{
			Pop(true);
			return;
		}
		classesProxy.SwitchSimpleClass(classId);
	}
}
