/*
 * Lists what a guild base building's upgrade still needs and lets the member donate toward it.
 * SetContent rebuilds one GvGDonateItem row per needed material under the grid and subscribes each
 * row's value change to OnDonateValueChanged. That handler keeps the donate button enabled only
 * while some row holds a positive count. OnClickDonate hands the rows, the selected building's
 * index (-1 when there is none) and GvGUpgradeItem.donatingId to GvGProxy.Donate, so the
 * GvGUpgradeItem click that sets donatingId has to come before.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Drop-down where the members donate the materials and gold that a guild base building's upgrade needs.
 */
public class GvGDonateView : DropDownItem
{
	public GvGDonateItem itemPrefab;
	public UIGrid grid;
	public UIImageButton btnDonate;
	public UIImageButton btnClose;

	List<GvGDonateItem> items = new List<GvGDonateItem>();

	public override string GetName()
	{
		return NotificationNames.module_gvgDonate;
	}

	void Start()
	{
		UIEventListener.Get(btnDonate.gameObject).onClick = OnClickDonate;
		UIEventListener.Get(btnClose.gameObject).onClick = go => onCloseClick();
	}

	/** content: the GvGEnterDonate of the upgrade (its first open or the answer to a donation) */
	public override void SetContent(object content)
	{
		GvGEnterDonate vo = content as GvGEnterDonate;
		// A null answer or one without donate leaves the rows already shown untouched.
		if (vo == null || vo.donate == null)
			return;
		ClearItems();
		if (vo.donate.items != null)
		{
			foreach (GvGDonateItemVO itemVO in vo.donate.items)
			{
				GvGDonateItem item = Instantiate(itemPrefab) as GvGDonateItem;
				item.transform.parent = grid.transform;
				item.transform.localScale = Vector3.one;
				item.transform.localPosition = Vector3.zero;
				item.gameObject.SetActive(true);
				// Every row starts at "0", so nothing is donated until the member types an amount.
				item.inputCount.text = "0";
				item.donateValueChangedHandler += OnDonateValueChanged;
				item.SetContent(itemVO);
				items.Add(item);
			}
		}
		grid.Reposition();
		// The button is worked out again after the rebuild, so with no items it ends disabled.
		OnDonateValueChanged(this, EventArgs.Empty);
	}

	void OnDonateValueChanged(object sender, EventArgs e)
	{
		bool any = false;
		foreach (GvGDonateItem item in items)
		{
			int count;
			// Text that does not parse, such as "" or "abc", counts as zero.
			if (int.TryParse(item.inputCount.text, out count) && count > 0)
				any = true;
		}
		btnDonate.isEnabled = any;
	}

	void OnClickDonate(GameObject go)
	{
		GvGProxy proxy = ApplicationFacade.Instance.RetrieveProxy(GvGProxy.NAME) as GvGProxy;
		proxy.Donate(items, SelectedBuildingData == null ? -1 : SelectedBuildingData.index, GvGUpgradeItem.donatingId);
	}

	void ClearItems()
	{
		// The old rows are removed at once, so the grid's next Reposition lays out only the new
		// ones.
		foreach (GvGDonateItem item in items)
			DestroyImmediate(item.gameObject);
		items.Clear();
	}
}
