using System.Collections.Generic;

/**
 * Which server actions the Lua scripts want to see: DServerConnection hands the answer of such an action
 * to LuaSystem.LuaManager as "server_response". None is caught until something adds it.
 */
public static class LuaCfg
{
	private static readonly HashSet<string> mCaughtActions = new HashSet<string>();

	public static bool HasLuaCatch(string action)
	{
		return action != null && mCaughtActions.Contains(action);
	}

	public static void AddLuaCatch(string action)
	{
		if (action != null)
		{
			mCaughtActions.Add(action);
		}
	}

	public static void RemoveLuaCatch(string action)
	{
		if (action != null)
		{
			mCaughtActions.Remove(action);
		}
	}
}
