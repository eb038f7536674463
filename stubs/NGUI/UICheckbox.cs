// Stand-in for NGUI's UICheckbox: a toggle (or a radio button among the checkboxes under radioButtonRoot) that shows its check sprite and tells onStateChange and its event receiver.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	/** The checkbox whose change is being told. */
	public static UICheckbox current;

	public UISprite checkSprite
	{
		get
		{
			if (mCheckSprite == null && gameObject.placeholderDepth >= 0)
			{
				// a prefab's checkbox always has its check sprite: a placeholder's gets a blank child
				mCheckSprite = GameObject.Placeholder("checkSprite", false, gameObject.placeholderDepth + 1).AddComponent<UISprite>();
				mCheckSprite.transform.parent = transform;
			}
			return mCheckSprite;
		}
		set { mCheckSprite = value; }
	}
	public UILabel text
	{
		get
		{
			if (mText == null && gameObject.placeholderDepth >= 0)
			{
				// a prefab's checkbox holds its label: a placeholder's gets a blank child
				GameObject label = GameObject.Placeholder("text", false, gameObject.placeholderDepth + 1);
				label.isAsset = gameObject.isAsset;
				label.transform.parent = transform;
				mText = label.AddComponent<UILabel>();
			}
			return mText;
		}
		set { mText = value; }
	}
	/** Whether it starts checked: as NGUI's default, but a placeholder's starts unchecked unless its prefab checks it (Engine's table). */
	public bool startsChecked
	{
		get { return mStartsChecked ?? (gameObject.placeholderDepth < 0 || Engine.prefabChecked.Contains(name)); }
		set { mStartsChecked = value; }
	}
	public Transform radioButtonRoot;
	public bool optionCanBeNone;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool? mStartsChecked;
	UILabel mText;
	UISprite mCheckSprite;
	bool mStarted;

	/** The radio group of a placeholder that its prefab puts in one (Engine's table, with its place among the parent's children of its name), else null. */
	string prefabGroup
	{
		get
		{
			string group;
			if (radioButtonRoot != null || gameObject.placeholderDepth < 0 || transform.parent == null || !Engine.prefabRadioGroups.TryGetValue(name, out group))
			{
				return null;
			}
			int n = 0;
			for (int i = 0; transform.parent.GetChild(i) != transform; i++)
			{
				n += transform.parent.GetChild(i).name == name ? 1 : 0;
			}
			return group + n;
		}
	}

	/** The radio group's root: the one set, or the parent of a placeholder in its prefab's group. */
	Transform groupRoot
	{
		get { return radioButtonRoot ?? (prefabGroup != null ? transform.parent : null); }
	}

	public bool isChecked
	{
		get { return mStarted ? mChecked : startsChecked; }
		set
		{
			if (groupRoot == null || value || optionCanBeNone || (prefabGroup != null && Engine.prefabRadioNone.Contains(Engine.prefabRadioGroups[name])) || !mStarted)
			{
				Set(value);
			}
		}
	}

	/** Shows or hides the check sprite alone, leaving the state as it is. */
	public bool SetCheckSprite
	{
		set
		{
			if (checkSprite != null)
			{
				checkSprite.alpha = value ? 1f : 0f;
			}
		}
	}

	void Awake()
	{
		if (eventReceiver == null)
		{
			eventReceiver = gameObject;
		}
	}

	void Start()
	{
		if (eventReceiver == null)
		{
			eventReceiver = gameObject;
		}
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			SetCheckSprite = state;
			return;
		}
		if (mChecked == state)
		{
			return;
		}
		Transform root = groupRoot;
		if (root != null && state)
		{
			foreach (UICheckbox cb in root.GetComponentsInChildren<UICheckbox>(true))
			{
				if (cb != this && cb.groupRoot == root && cb.prefabGroup == prefabGroup)
				{
					cb.Set(false);
				}
			}
		}
		mChecked = state;
		SetCheckSprite = state;
		UICheckbox previous = current;
		current = this;
		if (onStateChange != null)
		{
			onStateChange(mChecked);
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
		current = previous;
	}
}
