using System;
using UnityEngine;

/** Bar at the top of a full-screen view: title, "go home" button and value boxes (gold, cards, friend points, inventory stacks) that may react to clicks. */
public class TopStatusBar : MonoBehaviour
{
	public UILabel lb_title;
	public UIEventListener GoHomeTrigger;
	public GameObject[] components;		// one per EStatusComponentID
	public UILabel[] componentValues;	// one per EStatusComponentID

	/** Going home also reloads the player's info from the server. */
	public bool goHomeLoadInfo;

	private readonly Action<EStatusComponentID>[] clickResponses = new Action<EStatusComponentID>[Enum.GetValues(typeof(EStatusComponentID)).Length];

	void Awake()
	{
		if (GoHomeTrigger != null)
			GoHomeTrigger.onClick = OnGoHome;
		for (int i = 0; components != null && i < components.Length; i++)
		{
			if (components[i] == null)
				continue;
			EStatusComponentID id = (EStatusComponentID)i;
			UIEventListener.Get(components[i]).onClick = (GameObject go) =>
			{
				if (clickResponses[(int)id] != null)
					clickResponses[(int)id](id);
			};
		}
	}

	private void OnGoHome(GameObject go)
	{
		if (goHomeLoadInfo)
		{
			HomeProxy proxy = ApplicationFacade.Instance.RetrieveProxy(HomeProxy.NAME) as HomeProxy;
			if (proxy != null)
				proxy.loadInfo(true);
		}
		ApplicationFacade.Instance.SendNotification("sideBarClick", "module_home");
	}

	public void ShowTitle(bool show, string title)
	{
		if (lb_title == null)
			return;
		lb_title.gameObject.SetActive(show);
		lb_title.text = title;
	}

	public void HideAll()
	{
		for (int i = 0; components != null && i < components.Length; i++)
		{
			Hide((EStatusComponentID)i);
		}
	}

	public void Hide(EStatusComponentID id)
	{
		GameObject component = GetComponentRoot(id);
		if (component != null)
			component.SetActive(false);
	}

	public void SetClickResponse(EStatusComponentID id, Action<EStatusComponentID> response)
	{
		clickResponses[(int)id] = response;
	}

	/** Shows the box; without args it shows the player's own value, else args[0] is object[] { count } or { count, max }. */
	public void SetStatusValue(EStatusComponentID id, params object[] args)
	{
		GameObject component = GetComponentRoot(id);
		if (component != null)
			component.SetActive(true);
		int index = (int)id;
		if (componentValues == null || index >= componentValues.Length || componentValues[index] == null)
			return;

		string text;
		object[] values = args != null && args.Length > 0 ? args[0] as object[] : null;
		if (values != null && values.Length > 0)
		{
			text = values.Length > 1 ? values[0] + "/" + values[1] : values[0].ToString();
		}
		else
		{
			PlayerInfo info = PlayerInfoProxy.Instance().data;
			switch (id)
			{
				case EStatusComponentID.ESC_Gold: text = info.gold.ToString(); break;
				case EStatusComponentID.ESC_CardNum: text = info.curCard + "/" + info.maxCard; break;
				case EStatusComponentID.ESC_FriendPoints: text = info.friendPoint.ToString(); break;
				default: text = string.Empty; break;
			}
		}
		componentValues[index].text = text;
	}

	private GameObject GetComponentRoot(EStatusComponentID id)
	{
		int index = (int)id;
		return components != null && index < components.Length ? components[index] : null;
	}
}
