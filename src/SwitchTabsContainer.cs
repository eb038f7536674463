/*
 * Tab switching for a UI panel. Each SwitchTabItem routes its own click into the shared container.
 * The container records the single current tab and tells the previous one it was deselected.
 * Selection runs item.OnSelected(true) → container.OnSelected(item), so subclasses that override
 * OnSelected need to call the base to keep CurrentTab in step.
 */
using UnityEngine;

public abstract class SwitchTabItem : MonoBehaviour
{
	public SwitchTabsContainer TabsContainer;

	void Start()
	{
		UIEventListener.Get(this.gameObject).onClick = OnTabSelected;
	}

	private void OnTabSelected(GameObject obj)
	{
		// Clicking the tab that is already current does nothing.
		if(TabsContainer.CurrentTabItem != this)
		{
			OnSelected(true);
		}
	}

	public virtual void SetContent(object content)
	{
	}

	public virtual void OnSelected(bool bSelected)
	{
		if(bSelected && TabsContainer != null)
		{
			TabsContainer.OnSelected(this);
		}
	}

	public virtual void Release()
	{
	}
}

public class SwitchTabsContainer : MonoBehaviour
{
	public SwitchTabItem[] TabItems;

	private SwitchTabItem CurrentTab;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Sends OnSelected(false) to every non-current tab first, then selects tabIdx unless it is
	/// already current. tabIdx must be a valid index into TabItems.
	/// </summary>
	public void ShowTab(int tabIdx)
	{
		foreach(SwitchTabItem tab in TabItems)
		{
			if(tab != CurrentTab)
			{
				tab.OnSelected(false);
			}
		}
		if(CurrentTab != TabItems[tabIdx])
		{
			TabItems[tabIdx].OnSelected(true);
		}
	}

	public virtual void SetContent(int idx, object obj)
	{
		if(TabItems != null && TabItems.Length > idx) TabItems[idx].SetContent(obj);
	}

	public virtual void OnSelected(SwitchTabItem tab)
	{
		if(tab != CurrentTab)
		{
			if(CurrentTab != null)
			{
				CurrentTab.OnSelected(false);
			}
			CurrentTab = tab;
		}
	}

	public SwitchTabItem GetTab(int tabIdx)
	{
		return TabItems[tabIdx];
	}

	public SwitchTabItem CurrentTabItem
	{
		get
		{
			return CurrentTab;
		}
	}

	public void Release()
	{
		for(int i=0;i<TabItems.Length;i++)
		{
			TabItems[i].Release();
		}
		if(CurrentTab != null)
		{
			CurrentTab.OnSelected(false);
			CurrentTab = null;
		}
	}
}
