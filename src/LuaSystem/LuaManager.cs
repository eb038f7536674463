namespace LuaSystem
{
	/**
	 * The game's hook for Lua scripts: CallLua runs the script function of that name with the argument.
	 * No Lua engine or scripts ship with the game, so a call runs nothing.
	 */
	public class LuaManager : BaseSingleton<LuaManager>
	{
		public void CallLua(string name, string arg)
		{
		}
	}
}
