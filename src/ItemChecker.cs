using UnityEngine;

/**
 * A check box of a list item: a click checks or unchecks it.
 */
public class ItemChecker : MonoBehaviour
{
	/** shown while checked */
	public GameObject go_check;

	private bool isChecked;

	public bool IsChecked
	{
		get
		{
			return isChecked;
		}
	}

	private void OnClick()
	{
		isChecked = !isChecked;
		go_check.SetActive(isChecked);
	}
}
