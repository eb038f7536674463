/*
 * Shows a count badge, or "NEW" when points is -1 or when the usedResetPoint preference is 0 (or
 * missing) while the reset-point feature is unlocked; otherwise the badge hides unless points is
 * positive.
 */
using UnityEngine;

public class NumberTip : MonoBehaviour {

	public UILabel number;

	public void SetContent(int points)
	{
        int nNumber = PlayerPrefs.GetInt("usedResetPoint");
        if (points == -1 || (nNumber == 0 && PlayerInfoProxy.IsResetPointFunctionUnlock()))
        {
            gameObject.SetActive(true);
            number.text = "NEW";
        }
        else
        {
            gameObject.SetActive(points > 0);
            number.text = points.ToString();
        }
	}
	
	public void SetContent(string newtext = "NEW")
	{
		gameObject.SetActive(true);
		number.text = newtext;
	}
}
