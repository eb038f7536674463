// Stand-in for NGUI's UIInput: an editable text shown on its label (or the default text when empty); typed text arrives as OnInput messages while selected, Enter submits to onSubmit and the event receiver.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	/** The input being submitted. */
	public static UIInput current;

	public UILabel label;
	public int maxChars;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public OnSubmit onSubmit;

	string mText = "";
	string mDefaultText = "";
	bool mSelected;
	bool mStarted;

	/** The text typed in; setting it shows it on the label. */
	public string text
	{
		get
		{
			Init();
			return mText;
		}
		set
		{
			Init();
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars)
			{
				mText = mText.Substring(0, maxChars);
			}
			UpdateLabel();
		}
	}

	/** What the label shows while nothing is typed. */
	public string defaultText
	{
		get
		{
			Init();
			return mDefaultText;
		}
		set
		{
			Init();
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	/** Whether the input has the focus and takes typed text. */
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (!value && UICamera.selectedObject == gameObject)
			{
				UICamera.selectedObject = null;
			}
			else if (value)
			{
				UICamera.selectedObject = gameObject;
			}
		}
	}

	/** Takes the label's text as the default text when first used. */
	void Init()
	{
		if (mStarted)
		{
			return;
		}
		mStarted = true;
		if (label == null)
		{
			label = GetComponentInChildren<UILabel>() ?? GetComponent<UILabel>();
		}
		if (label != null)
		{
			mDefaultText = label.text;
		}
	}

	void Awake()
	{
		Init();
	}

	void OnSelect(bool isSelected)
	{
		if (!enabled && isSelected)
		{
			return;
		}
		mSelected = isSelected;
		UpdateLabel();
	}

	/** Typed characters: backspace deletes, Enter submits, others are added. */
	void OnInput(string input)
	{
		if (!mSelected || !enabled || string.IsNullOrEmpty(input))
		{
			return;
		}
		string typed = text;
		foreach (char c in input)
		{
			if (c == '\b')
			{
				if (typed.Length > 0)
				{
					typed = typed.Substring(0, typed.Length - 1);
				}
			}
			else if (c == '\r' || c == '\n')
			{
				text = typed;
				Submit();
				return;
			}
			else if (c >= ' ' && (maxChars <= 0 || typed.Length < maxChars))
			{
				typed += c;
			}
		}
		text = typed;
	}

	void Submit()
	{
		UIInput previous = current;
		current = this;
		if (onSubmit != null)
		{
			onSubmit(mText);
		}
		GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
		if (!string.IsNullOrEmpty(functionName))
		{
			receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
		}
		current = previous;
		selected = false;
	}

	void UpdateLabel()
	{
		if (label == null)
		{
			return;
		}
		label.text = string.IsNullOrEmpty(mText) && !mSelected ? mDefaultText : mText;
	}
}
