// Stand-in for NGUI's UIImageButton: a button that shows its normal, hover, pressed or disabled sprite on its target sprite; disabling it disables its collider.
using System;
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	UISprite mTarget;

	/** The sprite it shows on; when none was given, its own (found when first asked, as NGUI finds it on enable). */
	public UISprite target
	{
		get { FindTarget(); return mTarget; }
		set { mTarget = value; }
	}
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	/** Told the new state whenever isEnabled is set. */
	public Action<bool> OnEnableChanged;

	bool mEnabled = true;

	/** Whether the button can be pressed: its collider's enabled flag (its own flag when it has no collider). */
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			Collider col = collider;
			if (col != null)
			{
				col.enabled = value;
			}
			mEnabled = value;
			UpdateImage();
			if (OnEnableChanged != null)
			{
				OnEnableChanged(value);
			}
		}
	}

	void Awake()
	{
		FindTarget();
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void FindTarget()
	{
		if (mTarget == null)
		{
			mTarget = GetComponentInChildren<UISprite>() ?? GetComponent<UISprite>();
		}
	}

	/** Shows the normal or the disabled sprite, as the button is enabled or not. */
	public void UpdateImage()
	{
		FindTarget();
		if (target != null)
		{
			SetSprite(isEnabled ? normalSprite : disabledSprite);
		}
	}

	void OnHover(bool isOver)
	{
		if (isEnabled && target != null)
		{
			SetSprite(isOver ? hoverSprite : normalSprite);
		}
	}

	public void OnPress(bool pressed)
	{
		FindTarget();
		if (isEnabled && target != null)
		{
			SetSprite(pressed ? pressedSprite : normalSprite);
		}
	}

	void SetSprite(string sprite)
	{
		if (!string.IsNullOrEmpty(sprite))
		{
			target.spriteName = sprite;
		}
	}
}
