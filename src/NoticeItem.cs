/*
 * A notice entry with a title and body over a background sprite that grows taller with its text.
 * Awake records the original scale as the minimum. SetContent restores that scale, sets the labels
 * and, with bAutoSize, sets the height to the larger of the original and the content height plus
 * 5. GetOffset returns the extra height over the original, so an original of 80 with content 100
 * tall gives 105 and an offset of 25.
 */
using UnityEngine;

public class NoticeItem : MonoBehaviour
{
	//右边黑色背景
	public UISlicedSprite sp_bg;

	public UILabel lb_ctx;

	public UILabel lb_title;

	public Vector3 mScale;

	void Awake()
	{
		mScale = sp_bg.transform.localScale;
	}

	public void SetContent(object title, object ctx, bool bAutoSize = true)
	{
		// The background is reset before measuring because the bounds include it, so an enlarged
		// background from an earlier call would inflate the new height.
		sp_bg.transform.localScale = new Vector3(mScale.x, mScale.y, mScale.z);
		PrideRo.Utils.SetLabel(lb_ctx, ctx);
		PrideRo.Utils.SetLabel(lb_title, title);
		if(bAutoSize){
			Bounds size = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
			float height = Mathf.Max(mScale.y, size.size.y + 5f);
			// z is set to 1 rather than to the recorded mScale.z.
			sp_bg.gameObject.transform.localScale = new Vector3(mScale.x, height, 1);
		}
	}

	public float GetOffset()
	{
		return (sp_bg.transform.localScale.y - mScale.y);
	}
}
