/*
 * Base mediator for guild screens; it adds a GuildProxy lookup that is cached after the first
 * non-null result.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class GuildModuleMediator : GameModuleMediator
{

	public GuildModuleMediator(string name, System.Object view)
		: base(name, view)
	{

	}
	
	/**
	 * Guild proxy.
	 */
	protected GuildProxy _guildProxy;
	public GuildProxy guildProxy 
	{
		get 
		{ 
			// A null lookup is not cached, so the next access retries it.
			if (_guildProxy == null)
			{
				_guildProxy = Facade.RetrieveProxy("GuildProxy") as GuildProxy;
			}
			
			return _guildProxy; 
		}
	}
}
