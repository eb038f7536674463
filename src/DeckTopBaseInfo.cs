/*
 * Base for the top bars chosen by edit mode; by default it does nothing, reports no cost overflow
 * and goes home.
 */
using UnityEngine;

public class DeckTopBaseInfo : MonoBehaviour
{

    public virtual void SetContent()
    {
    }

	public virtual bool IsCostExceed()
	{
		return false;
	}

    protected virtual void HandleBackHome()
    {
        ApplicationFacade.Instance.SendNotification("menu_option_go_home");
    }
}
