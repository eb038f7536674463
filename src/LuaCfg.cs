/**
 * Which server actions the Lua scripts want to see: DServerConnection hands the answer of such an action
 * to LuaSystem.LuaManager as "server_response". No Lua scripts ship with the game, so none is caught.
 */
public static class LuaCfg
{
	public static bool HasLuaCatch(string action)
	{
		return false;
	}
}
