using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Sort buttons of a card list: one button per SortOptionCfg (clicking it again flips the order)
/// and rare (star) filter buttons, index 0 meaning every rare.
/// </summary>
public class SortSelector : MonoBehaviour
{
	public SortButton[] SortButtonList;
	public List<SortOptionCfg> cfgList;

	/** rare filter buttons; the index is the star count, 0 shows all */
	public GameObject[] rareButtons;
	public UISprite rareSprite;
	/** sprite shown in rareSprite for each rare index */
	public string[] rareSpriteNames;

	public event EventHandler<SimpleEventArgs> optionSlectedHandler;
	public event EventHandler<SimpleEventArgs> rareOptionSelectedHandler;

	private int activeButton = -1;
	private Vector3 shownPosition;

	void Awake()
	{
		// owners may park the selector off screen (UICardPage does); Toggle brings it back here
		shownPosition = transform.localPosition;
		if (SortButtonList != null)
		{
			for (int i = 0; i < SortButtonList.Length; i++)
			{
				int index = i;
				UIEventListener.Get(SortButtonList[i].gameObject).onClick = go => OnSortClicked(index);
			}
		}
		if (rareButtons != null)
		{
			for (int i = 0; i < rareButtons.Length; i++)
			{
				int rare = i;
				UIEventListener.Get(rareButtons[i]).onClick = go => OnRareClicked(rare);
			}
		}
	}

	private void OnSortClicked(int index)
	{
		if (cfgList == null || index >= cfgList.Count)
		{
			return;
		}
		SortOptionCfg cfg = cfgList[index];
		if (activeButton == index)
		{
			cfg.isDesc = !cfg.isDesc;
		}
		activeButton = index;
		for (int i = 0; i < SortButtonList.Length; i++)
		{
			if (i != index)
			{
				SortButtonList[i].DisableOrder();
			}
		}
		SortButtonList[index].ShowOrder(cfg.isDesc);
		if (optionSlectedHandler != null)
		{
			optionSlectedHandler(this, new SimpleEventArgs(cfg));
		}
	}

	private void OnRareClicked(int rare)
	{
		SetRareSortSprite(rare);
		if (rareOptionSelectedHandler != null)
		{
			rareOptionSelectedHandler(this, new SimpleEventArgs(rare));
		}
	}

	public void SetRareSortSprite(int rare)
	{
		if (rareSprite != null && rareSpriteNames != null && rare >= 0 && rare < rareSpriteNames.Length)
		{
			rareSprite.spriteName = rareSpriteNames[rare];
		}
	}

	/** shows the selector when it is hidden, hides it when shown */
	public void Toggle()
	{
		Toggle(!(gameObject.activeSelf && transform.localPosition == shownPosition));
	}

	public void Toggle(bool show)
	{
		gameObject.SetActive(true);
		transform.localPosition = show ? shownPosition : new Vector3(9999f, 9999f, shownPosition.z);
	}
}

/// <summary>
/// A SortSelector button: its arrow shows the order while it is the active sort.
/// </summary>
public class SortButton : MonoBehaviour
{
	public UISprite orderArrow;

	public void DisableOrder()
	{
		if (orderArrow != null)
		{
			orderArrow.enabled = false;
		}
	}

	public void ShowOrder(bool desc)
	{
		if (orderArrow != null)
		{
			orderArrow.enabled = true;
			Vector3 scale = orderArrow.transform.localScale;
			scale.y = desc ? -Mathf.Abs(scale.y) : Mathf.Abs(scale.y);
			orderArrow.transform.localScale = scale;
		}
	}
}
