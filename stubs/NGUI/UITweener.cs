// Stand-in for NGUI's UITweener: the base of the tweens; each frame it moves its factor by the frame's time over the duration (after a delay), in the chosen style, and applies the eased value; a tween that ends disables itself and tells onFinished and its event receiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
		BounceOut
	}

	/** Once: stop at the end. Loop: start again. PingPong: go back and forth. PingPongOnce: go to the end, come back, and stop. */
	public enum Style
	{
		Once,
		Loop,
		PingPong,
		PingPongOnce
	}

	public delegate void OnFinished(UITweener tween);

	/** The tween whose end is being told. */
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve = LinearCurve();
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted;
	float mStartTime;
	float mDuration;
	float mAmountPerDelta = 1f;
	float mFactor;
	bool mBounced;

	static AnimationCurve LinearCurve()
	{
		return new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
	}

	/** How much the factor moves per second: 1 / duration, negative when playing backwards. */
	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs(duration > 0f ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	/** How far the tween is, from 0 (from) to 1 (to). */
	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); }
	}

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
		{
			return;
		}
		mFactor += amountPerDelta * delta;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong || (style == Style.PingPongOnce && !mBounced))
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - 1f);
				mAmountPerDelta = -mAmountPerDelta;
				mBounced = true;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mAmountPerDelta = -mAmountPerDelta;
				mBounced = true;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}
		else if (mFactor > 1f || mFactor < 0f)
		{
			finished = true;
		}
		if (!finished)
		{
			Sample(mFactor, false);
			return;
		}
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		if (style == Style.PingPongOnce)
		{
			mBounced = false;
			mAmountPerDelta = -mAmountPerDelta;
		}
		enabled = false;
		UITweener previous = current;
		current = this;
		if (onFinished != null)
		{
			onFinished(this);
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		current = previous;
	}

	/** Applies the value at a factor: eased by the method, then through the animation curve. */
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
	}

	/** The eased value at a factor: by the method, then through the animation curve. */
	protected virtual float Ease(float val)
	{
		val = EaseByMethod(val);
		return animationCurve != null ? animationCurve.Evaluate(val) : val;
	}

	float EaseByMethod(float val)
	{
		switch (method)
		{
			case Method.EaseIn:
				return 1f - Mathf.Cos(val * Mathf.PI * 0.5f);
			case Method.EaseOut:
				return Mathf.Sin(val * Mathf.PI * 0.5f);
			case Method.EaseInOut:
				return (1f - Mathf.Cos(val * Mathf.PI)) * 0.5f;
			case Method.BounceIn:
				return 1f - Bounce(1f - val);
			case Method.BounceOut:
				return Bounce(val);
			default:
				return val;
		}
	}

	/** A ball dropped from 1 to 0 bouncing three times, seen as 0 rising to 1. */
	static float Bounce(float val)
	{
		if (val < 1f / 2.75f)
		{
			return 7.5625f * val * val;
		}
		if (val < 2f / 2.75f)
		{
			val -= 1.5f / 2.75f;
			return 7.5625f * val * val + 0.75f;
		}
		if (val < 2.5f / 2.75f)
		{
			val -= 2.25f / 2.75f;
			return 7.5625f * val * val + 0.9375f;
		}
		val -= 2.625f / 2.75f;
		return 7.5625f * val * val + 0.984375f;
	}

	/** Plays towards the end (forward) or back towards the start, from where the tween is. */
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
		{
			mAmountPerDelta = -mAmountPerDelta;
		}
		mBounced = false;
		enabled = true;
	}

	/** Plays in the other direction. */
	public void Toggle()
	{
		if (mFactor > 0f)
		{
			mAmountPerDelta = -amountPerDelta;
		}
		else
		{
			mAmountPerDelta = Mathf.Abs(amountPerDelta);
		}
		enabled = true;
	}

	/** Goes back to where the current direction starts (the end when playing backwards), waiting for the delay again. */
	public void Reset()
	{
		mStarted = false;
		mBounced = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	/** Goes back to the start (from), facing forward, waiting for the delay again. */
	public void ResetToBegin()
	{
		mStarted = false;
		mBounced = false;
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		mFactor = 0f;
		Sample(0f, false);
	}

	/** Shows the tween at a factor and stops it there. */
	public void JumpTo(float factor)
	{
		mFactor = Mathf.Clamp01(factor);
		Sample(mFactor, mFactor >= 1f);
		enabled = false;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/** The tween of type T on go (added when missing), set to play once forward over duration with no callbacks. */
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.mStarted = false;
		comp.mBounced = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mAmountPerDelta = Mathf.Abs(comp.amountPerDelta);
		comp.style = Style.Once;
		comp.animationCurve = LinearCurve();
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
