/*
 * Rebuilds the whole list on each SetContent: it destroys the old rows, clones the hidden template
 * once per item under the grid, then repositions the grid. Claimed marks every row whose ID
 * matches.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * The achievement list (prefab Prefabs/Achievement, loaded by AchievementMediator on first use).
 */
public class AchievementView : MonoBehaviour
{
	public UIGrid grid;
	public AchievementItemView itemTemplate;

	private List<AchievementItemView> items = new List<AchievementItemView>();

	void Awake()
	{
		// The template stays hidden, so only its clones show in the grid.
		itemTemplate.gameObject.SetActive(false);
	}

	public void SetContent(AchievementVO vo)
	{
		foreach (AchievementItemView item in items)
		{
			Object.Destroy(item.gameObject);
		}
		items.Clear();
		if (vo.items != null)
		{
			foreach (AchievementItemVO itemVO in vo.items)
			{
				AchievementItemView item = Object.Instantiate(itemTemplate) as AchievementItemView;
				item.transform.parent = grid.transform;
				item.transform.localScale = Vector3.one;
				item.gameObject.SetActive(true);
				item.SetContent(itemVO);
				items.Add(item);
			}
		}
		grid.Reposition();
	}

	public void Claimed(int id)
	{
		foreach (AchievementItemView item in items)
		{
			if (item.ID == id)
			{
				item.Claimed();
			}
		}
	}
}
