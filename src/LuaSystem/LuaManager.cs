using System;
using System.Collections.Generic;

namespace LuaSystem
{
	/**
	 * The game's hook for Lua scripts: CallLua runs the script function of that name with the argument
	 * (a module event with the module's name, "server_response" with the answer's text). No Lua engine
	 * is in the project, so the functions are the ones set with SetFunction; a call to any other name does nothing.
	 */
	public class LuaManager : BaseSingleton<LuaManager>
	{
		private readonly Dictionary<string, Action<string>> mFunctions = new Dictionary<string, Action<string>>();

		public LuaManager()
		{
		}

		/**
		 * Sets the function that CallLua(name, ..) runs; null removes it.
		 */
		public void SetFunction(string name, Action<string> function)
		{
			if (name == null)
			{
				return;
			}
			if (function == null)
			{
				mFunctions.Remove(name);
			}
			else
			{
				mFunctions[name] = function;
			}
		}

		public void CallLua(string name, string arg)
		{
			Action<string> function;
			if (name != null && mFunctions.TryGetValue(name, out function))
			{
				function(arg);
			}
		}
	}
}
