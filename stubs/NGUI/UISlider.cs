// Stand-in for NGUI's UISlider: a value from 0 to 1 shown by scaling its foreground (or filling its sprite), telling onValueChange and its event receiver when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical
	}

	public delegate void OnValueChange(float val);

	public static UISlider current;

	public Transform foreground
	{
		get
		{
			// NGUI never creates a foreground; unset, it stays null there, while this stub gives a
			// placeholder's slider one.
			if (mForeground == null && gameObject.placeholderDepth >= 0)
			{
				// a prefab's slider always has its foreground: a placeholder's gets a blank child
				mForeground = GameObject.Placeholder("foreground", false, gameObject.placeholderDepth + 1).transform;
				mForeground.parent = transform;
			}
			return mForeground;
		}
		set { mForeground = value; }
	}
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public OnValueChange onValueChange;

	[SerializeField] float rawValue = 1f;
	Transform mForeground;
	Vector2 mSize = Vector2.zero;
	bool mSized;

	/** The value, from 0 to 1. */
	public float sliderValue
	{
		get { return rawValue; }
		set { Set(value, false); }
	}

	/** Takes the foreground's scale when first seen as its size at full value. */
	void Init()
	{
		if (!mSized && foreground != null)
		{
			mSized = true;
			mSize = foreground.localScale;
		}
	}

	void Start()
	{
		Set(rawValue, true);
	}

	void Set(float input, bool force)
	{
		Init();
		float val = Mathf.Clamp01(input);
		if (!force && val == rawValue)
		{
			return;
		}
		rawValue = val;
		if (foreground != null)
		{
			UISprite sprite = foreground.GetComponent<UISprite>();
			if (sprite != null && sprite.type == UISprite.Type.Filled)
			{
				sprite.fillAmount = val;
			}
			else
			{
				Vector3 s = foreground.localScale;
				foreground.localScale = direction == Direction.Horizontal ? new Vector3(mSize.x * val, s.y, s.z) : new Vector3(s.x, mSize.y * val, s.z);
			}
		}
		if (force)
		{
			return;
		}
		UISlider previous = current;
		current = this;
		if (onValueChange != null)
		{
			onValueChange(val);
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
		}
		current = previous;
	}
}
