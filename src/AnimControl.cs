using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 动画控制: 动画末尾的动画事件调用 AnimFinished, 通知 OnAnimFinished
/// </summary>
public class AnimControl : MonoBehaviour
{
	public Action<Object> OnAnimFinished;

	// Animation event at the end of the clip
	void AnimFinished()
	{
		if (OnAnimFinished != null)
		{
			OnAnimFinished(gameObject);
		}
	}
}
