/*
 * Hides the highlight sprite on start and shows or hides it on request. The step argument is
 * ignored.
 */
using UnityEngine;

public class HomeFTE : MonoBehaviour
{
    public UISprite lightUI;
    // Use this for initialization
    void Start ()
    {
        if (lightUI != null)
        {
            lightUI.gameObject.SetActive(false);
        }
    }
	
	public void ShowFTEContent (int step )
    {
        lightUI.gameObject.SetActive(true);
    }

    public void DisableFTEContent(int step)
    {
        lightUI.gameObject.SetActive(false);
    }

}
