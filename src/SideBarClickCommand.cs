using PureMVC.Patterns;
using PureMVC.Interfaces;

/// <summary>
/// a side bar button: "module_pop_stack" goes back one module, "module_home" goes home,
/// a module of the menu map clears the module stack and opens that module (one whose own menu goes back
/// opens over the current one),
/// any other name (an option of the open screen) is sent as it is.
/// </summary>
public class SideBarClickCommand : SimpleCommand
{
	public override void Execute(INotification notification)
	{
		string moduleName = notification.Body as string;
		if (string.IsNullOrEmpty(moduleName))
		{
			return;
		}
		if (moduleName == "module_pop_stack")
		{
			SendNotification("popModuleStack", true);
			return;
		}
		if (moduleName == NameHelper.module_home)
		{
			SendNotification("menu_option_go_home");
			return;
		}
		if (ModuleSwitchedCommad.menuMap.ContainsKey(moduleName) && !GoesBack(moduleName))
		{
			SendNotification("clearModuleStack", true);
		}
		SendNotification(moduleName);
	}

	bool GoesBack(string moduleName)
	{
		MenuProxy menus = Facade.RetrieveProxy("MenuProxy") as MenuProxy;
		MenuVO menu = menus.GetMenu(ModuleSwitchedCommad.menuMap[moduleName]);
		return menu.menu != null && System.Array.Exists(menu.menu, item => item.moduleName == "module_pop_stack");
	}
}
