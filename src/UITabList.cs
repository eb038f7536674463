/*
 * Selects or disables child UITab components by index, either on this object's children or,
 * through the static overloads, on any transform's children.
 */
using UnityEngine;

public class UITabList : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	public void MarkAsSelected(int index = 0)
	{
		// Indices follow GetComponentsInChildren order. An index past the end changes nothing,
		// while a negative one unselects every tab.
		UITab[] tabs = GetComponentsInChildren<UITab>();
		if (null != tabs && tabs.Length > index)
        {
        	for (int i = 0; i < tabs.Length; ++i) 
			{
				tabs[i].MarkAsSelected(i == index);
			}
        }
	}

    public void DisableTab(int index, bool bDisabled = true)
    {
        UITab[] tabs = GetComponentsInChildren<UITab>();
        if (tabs.Length > index)
        {
            tabs[index].SetEnabled(!bDisabled);
        }
    }

    public static void MarkAsSelected(Transform t, int index = 0)
    {
    	UITab[] tabs = t.GetComponentsInChildren<UITab>();
		if (null != tabs && tabs.Length > index)
        {
        	for (int i = 0; i < tabs.Length; ++i) 
			{
				tabs[i].MarkAsSelected(i == index);
			}
        }
    }

    public static void DisableTab(Transform t, int index, bool bDisabled = true)
    {
        UITab[] tabs = t.GetComponentsInChildren<UITab>();
        if (tabs.Length > index)
        {
            tabs[index].SetEnabled(!bDisabled);
        }
    }
}
