using UnityEngine;
using System.Collections.Generic;

/**
 * The list of small arenas of the big arena screen, with the countdown to the list's next refresh (TimeProxy).
 */
public class ArenaListBox : MonoBehaviour
{
	public ArenaListItem listItemPrefab;
	public GameObject go_list;
	public UILabel lb_refresh;
	public int itemSpace = 210;

	List<ArenaListItem> items = new List<ArenaListItem>();
	bool timeEventsEnabled = true;

	public void SetContent(SmallArenaVO[] arenas)
	{
		foreach (ArenaListItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		timeEventsEnabled = true;
		if (arenas == null)
		{
			return;
		}
		for (int i = 0; i < arenas.Length; i++)
		{
			ArenaListItem item = Instantiate(listItemPrefab) as ArenaListItem;
			item.transform.parent = go_list.transform;
			item.transform.localPosition = new Vector3(0f, -itemSpace * i, -1f);
			item.transform.localScale = Vector3.one;
			item.SetContent(arenas[i]);
			items.Add(item);
		}
	}

	/** shows the seconds left until the arenas refresh */
	public void OnTimerTick(object sender, SimpleEventArgs args)
	{
		if (!timeEventsEnabled || lb_refresh == null)
		{
			return;
		}
		TimeProxy timeProxy = ApplicationFacade.Instance.RetrieveProxy(TimeProxy.NAME) as TimeProxy;
		int left = timeProxy != null ? timeProxy.totalSeconds : 0;
		lb_refresh.text = PrideRo.Utils.ts2HMS(left);
	}

	public void DisableTimeEvents()
	{
		timeEventsEnabled = false;
	}
}
