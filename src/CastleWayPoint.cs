using System;
using UnityEngine;

/**
 * One way point (a step) of a castle route on the world map; it fades out once the marcher has passed it.
 */
public class CastleWayPoint : MonoBehaviour
{
	public UISprite pointSprite;
	public TweenAlpha fadeTween;
	public GDS_CastleWayPoint gds_vo;

	public void SetContent(GDS_CastleWayPoint vo, bool visible)
	{
		gds_vo = vo;
		gameObject.name = "WayPoint_" + vo.id;
		if (!string.IsNullOrEmpty(vo.position))
		{
			string[] position = vo.position.Split(':');
			transform.localPosition = new Vector3(Convert.ToInt32(position[0]), -Convert.ToInt32(position[1]), transform.localPosition.z);
		}
		if (fadeTween != null)
		{
			fadeTween.enabled = false;
		}
		pointSprite.alpha = visible ? 1f : 0f;
	}

	public void FadeOut()
	{
		if (fadeTween == null)
		{
			pointSprite.alpha = 0f;
			return;
		}
		fadeTween.from = pointSprite.alpha;
		fadeTween.to = 0f;
		fadeTween.ResetToBegin();
		fadeTween.Play(true);
	}

	public void FadeIn()
	{
		if (fadeTween == null)
		{
			pointSprite.alpha = 1f;
			return;
		}
		fadeTween.from = pointSprite.alpha;
		fadeTween.to = 1f;
		fadeTween.ResetToBegin();
		fadeTween.Play(true);
	}
}
