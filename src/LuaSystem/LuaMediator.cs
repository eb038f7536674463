using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace LuaSystem
{
	/**
	 * The Lua scripts' mediator: hands each notification that the scripts hear to LuaManager by its name (the body as
	 * the argument). No Lua scripts ship with the game, so it hears none.
	 */
	public class LuaMediator : Mediator
	{
		public new const string NAME = "LuaMediator";

		public LuaMediator() : base(NAME, null)
		{
		}

		public override void HandleNotification(INotification notification)
		{
			LuaManager.Instance.CallLua(notification.Name, notification.Body as string);
		}
	}
}
