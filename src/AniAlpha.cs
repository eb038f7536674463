using UnityEngine;

public class AniAlpha : MonoBehaviour {

	private UIWidget widget;

	public float mAlpha = 1.0f;

	// Use this for initialization
	void Awake () {
		widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame, so animating mAlpha drives the widget's alpha.
		SetAlpha(mAlpha);
	}

	void SetAlpha(float v)
	{
		if(widget != null)
		{
			Color color = widget.color;
			color.a = v;

			widget.color = color;
		}
	}


}
