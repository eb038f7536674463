/*
 * Scales this object evenly in x and y on Start so that the refer object's scale, read as its
 * size, covers the screen. For example, a 960x640 refer on a 1920x1080 screen gives ratios 2 and
 * 1.6875, so the factor is 2; the factor is never below 1.
 */
using UnityEngine;

public class FullScreenAdapterScale : MonoBehaviour {

	public GameObject refer;

	// Use this for initialization
	void Start () {
		if (refer == null)
			return;
		Vector3 size = refer.transform.localScale;
		float wScale = UIRoot.screenWidth / size.x;
		float hScale = UIRoot.screenHeight / size.y;
		float rate = Mathf.Max(1f, Mathf.Max(wScale, hScale));
		size = this.transform.localScale;
		size.x *= rate;
		size.y *= rate;
		this.transform.localScale = size;
	}
}
