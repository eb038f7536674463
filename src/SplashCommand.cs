/*
 * Defines commands for adding UI prefabs at runtime. DynamicInitCommand loads the prefab at the
 * path in a DynamicInitVO body from Resources and attaches it under the main container's root
 * panel. InitPrefabCommand reads a path string from its body.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using PrideRo;
using DG.Tweening;


	public class DynamicInitVO
	{
		public string PrefabPath;
		public string MediatorName;
	}

	public class DynamicInitCommand : SimpleCommand
	{
		public override void Execute (INotification notification)
		{
		base.Execute (notification);
		DynamicInitVO vo =notification.Body as DynamicInitVO;
		// Bodies of any other type make the as-cast give null, so the command returns without
		// loading anything.
		if(vo==null)
			{
			return;
			}
		
		GameObject go=InitPrefab(vo.PrefabPath);
	
		
		}
		//Load prefab
		private static GameObject InitPrefab(string path)
		{
		GameObject asset=(Resources.Load(path) as GameObject);
		// NGUITools.AddChild instantiates the loaded asset as a new child of the root panel's
		// GameObject.
		GameObject go=NGUITools.AddChild(MainContainer._instance.RootPanel.gameObject,asset);
		return go;
		}
		
	}
	
	
	public class InitPrefabCommand: SimpleCommand
	{
		public override void Execute (INotification notification)
		{
		base.Execute (notification);
		string path=notification.Body.ToString();
		}
		
	}
	
	public class InitMediatorCommand: SimpleCommand
	{
	}
	
	public class InitProxyCommand: SimpleCommand
	{
	}
