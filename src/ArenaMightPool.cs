using UnityEngine;

/**
 * Popup of a small arena showing its might pool (how full it is).
 */
public class ArenaMightPool : MonoBehaviour
{
	public UILabel lb_value;
	public UISlider progress;

	public void setContent(MightPool pool)
	{
		int current = pool == null ? 0 : pool.mightPoolCurrent;
		int max = pool == null ? 0 : pool.mightPoolMax;
		lb_value.text = current + "/" + max;
		if (progress != null)
		{
			progress.sliderValue = max > 0 ? Mathf.Clamp01((float)current / max) : 0f;
		}
	}

	public void show()
	{
		gameObject.SetActive(true);
	}
}
