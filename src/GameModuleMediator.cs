/*
 * Base mediator for game modules that returns a null module name and does nothing in handleAction.
 * It finds common proxies through the facade and keeps a key/object cache that subclasses can push
 * to and read from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PrivetorLab.Core;

public class GameModuleMediator : ModuleMediator, IActionHandler
{

	public GameModuleMediator(string name, System.Object view) : base (name, view)
	{
	}
	
	protected PlayerInfoProxy _inforProxy;
	public PlayerInfoProxy inforProxy
	{
		get
		{
			// Looked up once and kept; the other cached proxies follow the same pattern.
			if(_inforProxy == null)
			{
				_inforProxy = Facade.RetrieveProxy( "PlayerInfoProxy" ) as PlayerInfoProxy;
			}
			return _inforProxy;
		}
	}
	
	protected ApplicationProxy _appProxy;
	public ApplicationProxy appProxy
	{
		get
		{
			if(_appProxy == null)
			{
				_appProxy = Facade.RetrieveProxy( "ApplicationProxy" ) as ApplicationProxy;
			}
			return _appProxy;
		}
	}
	
	
	protected GDSProxy _gdsProxy;
	public GDSProxy gdsProxy
	{
		get
		{
			if(_gdsProxy==null)
			{
				_gdsProxy = Facade.RetrieveProxy( "gds_proxy" ) as GDSProxy;
			}
			return _gdsProxy;
		}
	}
	
	protected ModuleStackProxy _moduleStackProxy;
	public ModuleStackProxy moduleStackProxy
	{
		get
		{
			if(_moduleStackProxy == null)
			{
				_moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
			}
			return _moduleStackProxy;
		}
	}
	
	protected PaymentProxy _paymentProxy;
	public PaymentProxy paymentProxy
	{
		get
		{
			if(_paymentProxy == null)
			{
				_paymentProxy = Facade.RetrieveProxy("PaymentProxy") as PaymentProxy;
			}
			return _paymentProxy;
		}
	}
	
	public PlayerPrefsProxy playerProxy
	{
		get
		{
			// Not cached: this and dailyQuestProxy are looked up again on every access.
			return Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
		}
	}
	
	public DailyQuestProxy dailyQuestProxy
	{
		get
		{
			return Facade.RetrieveProxy("DailyQuestProxy") as DailyQuestProxy;
		}
	}

	protected bool isRequesting=false;
	
	public override string GetModuleName()
	{
		return null;
	}
	
	public virtual void handleAction(string action, object data, object sender)
	{
		
	}
	
	protected Dictionary<string,object> cacheDic = new Dictionary<string, object>();
	public void pushCacheValue(string key, object obj)
	{
		cacheDic[key] = obj;
	}
	public T getCacheValue<T>(string key)
	{
		object ret;
		// A missing key or a stored null gives default(T); a stored value of another type makes
		// the cast throw.
		if(!cacheDic.TryGetValue(key, out ret) || ret == null)
			return default(T);
		return (T)ret;
	}
	public T popCacheValue<T>(string key)
	{
		T value = getCacheValue<T>(key);
		// The key is removed only when the value differs from default(T), so after
		// pushCacheValue("n", 0), popCacheValue<int>("n") returns 0 and leaves the entry.
		if(!EqualityComparer<T>.Default.Equals(value, default(T)))
			cacheDic.Remove(key);
		return value;
	}
}
