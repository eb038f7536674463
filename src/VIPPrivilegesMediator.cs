/*
 * innerView creates the view lazily: the first access instantiates the prefab under the main root
 * panel and stores it as ViewComponent, and later accesses reuse it. On module_vip_privilege the
 * view is fetched, the module pushed, and the table filled from the GDS benefits config. The
 * view's close button pops the module.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/**
 * The VIP privileges table (module_vip_privilege, from the VIP screen's privilege button and the intro
 * tab's benefit table); its view is loaded from its prefab when first shown.
 */
public class VIPPrivilegesMediator : GameModuleMediator
{
	public new const string NAME = "VIPPrivilegesMediator";

	/// <summary>
	/// Loaded from Resources once and kept, so a new view can be instantiated whenever
	/// ViewComponent is null again.
	/// </summary>
	UnityEngine.Object ViewPrefab;

	public VIPPrivilegesMediator(VIPPrivilegesView view) : base(NAME, view)
	{
	}

	public override string GetModuleName()
	{
		return "module_vip_privilege";
	}

	public override IList<string> ListNotificationInterests()
	{
		IList<string> list = base.ListNotificationInterests();
		list.Add("module_vip_privilege");
		return list;
	}

	public override void HandleNotification(INotification notification)
	{
		base.HandleNotification(notification);
		switch (notification.Name)
		{
			case "module_vip_privilege":
				// Read before Push, so the view already exists when the module is pushed.
				VIPPrivilegesView view = innerView;
				Push(false);
				view.SetContent(gdsProxy.gdsVO.VIPBenefitsConfig);
				break;
		}
	}

	public VIPPrivilegesView innerView
	{
		get
		{
			if (ViewComponent == null)
			{
				if (ViewPrefab == null)
				{
					ViewPrefab = Resources.Load("Prefabs/VIP/VIPPrivileges");
				}
				GameObject g = UnityEngine.Object.Instantiate(ViewPrefab) as GameObject;
				// Keeps the prefab's own z while x and y are centred on the root panel.
				float z = g.transform.localPosition.z;
				g.transform.parent = MainContainer._instance.RootPanel.gameObject.transform;
				g.transform.localPosition = new Vector3(0, 0, z);
				g.transform.localScale = new Vector3(1, 1, 1);
				VIPPrivilegesView view = g.GetComponent<VIPPrivilegesView>();
				view.closeHandler = delegate { Pop(true); };
				ViewComponent = view;
			}
			return ViewComponent as VIPPrivilegesView;
		}
	}
}
