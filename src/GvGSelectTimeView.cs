/*
 * Shows the offered guild-war times as a list of radio items and reports a new pick to GvGProxy.
 * SetContent fills the list from a GvGGetTimeVO, and each item's selectedAction calls
 * OnTimeSelected.
 */
using System.Collections.Generic;
using UnityEngine;
using PrideRo;

/**
 * Drop-down where the guild leader picks the daily guild-war time among the offered ones
 * (the times come in hours UTC and are shown in the local time zone).
 */
public class GvGSelectTimeView : DropDownItem
{
	public TimeItem itemPrefab;
	public Transform listRoot;
	public UIImageButton btnClose;

	/// <summary>
	/// Items are pooled: SetContent only ever adds to this list, and it hides the extra items
	/// rather than destroying them.
	/// </summary>
	List<TimeItem> items = new List<TimeItem>();
	int selectedId;

	public override string GetName()
	{
		return NotificationNames.module_gvgSelectTime;
	}

	void Start()
	{
		UIEventListener.Get(btnClose.gameObject).onClick = go => onCloseClick();
	}

	public override void SetContent(object content)
	{
		GvGGetTimeVO vo = content as GvGGetTimeVO;
		if (vo == null)
			return;
		// The hour offset goes to ts2HMTime as timeZone, and the offset's minutes are added as
		// seconds. For example, hour 20 at UTC+5:30 gives 20*3600 + 30*60 = 73800 and timeZone 5.
		// For a negative offset, Hours and Minutes are both negative.
		System.TimeSpan offset = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
		int timeZone = offset.Hours;
		int count = vo.optionalTimes == null ? 0 : vo.optionalTimes.Count;
		for (int i = 0; i < count; i++)
		{
			if (i >= items.Count)
			{
				TimeItem item = Instantiate(itemPrefab) as TimeItem;
				item.transform.parent = listRoot;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = new Vector3(0f, -i * 60f, 0f);
				item.box.radioButtonRoot = listRoot;
				item.selectedAction = OnTimeSelected;
				items.Add(item);
			}
			GvGTimeVO time = vo.optionalTimes[i];
			items[i].gameObject.SetActive(true);
			items[i].SetContent(time.timeId, DataStr.getString("gvg.guildMainPageSchedule.text.localtime", Utils.ts2HMTime(time.time * 3600 + offset.Minutes * 60, timeZone)), time.timeId == vo.selectedTimeId);
		}
		for (int i = count; i < items.Count; i++)
			items[i].gameObject.SetActive(false);
		selectedId = vo.selectedTimeId;
	}

	void OnTimeSelected(int timeId)
	{
		// Picking the time that is already selected sends no request.
		if (timeId == selectedId)
			return;
		selectedId = timeId;
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
		proxy.SelectTime(timeId.ToString());
	}
}
