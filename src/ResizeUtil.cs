using UnityEngine;

/// <summary>
/// Fits a background (target, by default this object) around its content's widgets:
/// call Resize() after changing the content (e.g. a label's text).
/// In this NGUI a widget's size is its localScale.
/// </summary>
public class ResizeUtil : MonoBehaviour
{
	/** what gets resized; this object's transform when not set */
	public Transform target;
	/** whose widgets the target is fitted around */
	public Transform content;
	/** space added around the content (x: width, y: height) */
	public Vector2 padding;
	public bool fitWidth = true;
	public bool fitHeight = true;

	public void Resize()
	{
		if (content == null)
		{
			return;
		}

		Transform t = target != null ? target : transform;
		Vector3 size = Vector3.Scale(NGUIMath.CalculateRelativeWidgetBounds(content).size, content.localScale);
		Vector3 scale = t.localScale;
		if (fitWidth)
		{
			scale.x = size.x + padding.x;
		}
		if (fitHeight)
		{
			scale.y = size.y + padding.y;
		}
		t.localScale = scale;
	}
}
