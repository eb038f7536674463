/*
 * Marks a tab selected by swapping alpha between two sprites, and disables it by swapping the
 * normal sprite and turning off its BoxCollider.
 */
using UnityEngine;

public class UITab : MonoBehaviour 
{
	public UISprite sp_normal;
	public UISprite sp_selected;

    string sp_normal_name = string.Empty;

    void Awake()
    {
        // Kept so SetEnabled(true) can restore the original sprite.
        sp_normal_name = sp_normal.spriteName;
    }

	public void MarkAsSelected(bool bSelected)
	{
		sp_normal.alpha = bSelected ? 0 : 1;
		sp_selected.alpha = 1 - sp_normal.alpha;
	}

    public void SetEnabled(bool enabled)
    {
        sp_normal.spriteName = enabled ? sp_normal_name : "button_nest_disabled"; 
        GetComponent<BoxCollider>().enabled = enabled;
    }
}
