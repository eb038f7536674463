/*
 * Holds the text, button layout, callbacks and display options for one confirmation dialog.
 * buttonFlag uses OK = 1, cancel = 2 and both = 3, and BUTTON_OK_CANCEL equals BUTTON_OK |
 * BUTTON_CANCEL. The nested classes and extra constants are aliases for these same values. Both
 * constructors set the same fields and end with SetButtonString(), which fills okKey and cancelKey
 * with the common OK and cancel labels. SetButtonString(key1, key2) can replace those labels
 * afterwards.
 */
using UnityEngine;
using System;

/// <summary>
/// <para>Confirmation VO. </para>
/// </summary>
public class ConfirmationVO
{
	public delegate void ConfirmCallback(bool yes);

	public const int BUTTON_NONE = 0;
	public const int BUTTON_OK = 1;
	public const int BUTTON_CANCEL = 2;
	public const int BUTTON_OK_CANCEL = 3;
	/// <summary>
	/// Every name on this line is an alias; each one equals either BUTTON_OK or BUTTON_OK_CANCEL.
	/// </summary>
	public const int TYPE_OK = BUTTON_OK, CONFIRM_TYPE_OK_ONLY = BUTTON_OK, TYPE_OKCANCEL = BUTTON_OK_CANCEL, CONFIRM_TYPE_YES_OR_NO = BUTTON_OK_CANCEL;
	public static class ConfirmationStyle { public const int YES_NO = BUTTON_OK_CANCEL; }
	public static class ConfirmType { public const int OK = BUTTON_OK, OK_CANCEL = BUTTON_OK_CANCEL, CLOSE = BUTTON_CANCEL; }
	public static class ButtonOption { public const int OK = BUTTON_OK; }
	public static class Type { public const int OK = BUTTON_OK, OKCANCEL = BUTTON_OK_CANCEL, Close = BUTTON_CANCEL; }
	public static class BTN_LAYOUT { public const int CONFIRM_ONLY = BUTTON_OK; }
	public const int LEVEL_INFO = BUTTON_OK; // an information: OK button only
	public string title;
	public string description;
	public string bottomtips; // 底部的提示信息
	public string okKey;
	public string cancelKey;
	public int buttonFlag;
	public ConfirmCallback confirmCallBack;
	public Action OkClickHandler; // 更特殊的, 玩家点击确认按钮的回调函数
	public Action CancleClickHandler;
	public Action<object, bool> confirmWithSenderCB;
	public bool bShowNext;

	bool bIngoreMask;

	public int frameType;

	/// <summary>
	/// This constructor sets bottomtips to an empty string. The title defaults to an empty string,
	/// unlike the null title used by GetConfirmationVO.
	/// </summary>
	public ConfirmationVO (string description, string title = "", int buttonFlag = BUTTON_OK_CANCEL, ConfirmCallback callBack = null, bool ignoreMask = false)
	{
		this.title = title;
		this.description = description;
		this.buttonFlag = buttonFlag;
		bIngoreMask = ignoreMask;
		this.confirmCallBack = callBack;
		this.bottomtips = string.Empty;
		DescPivot = UIWidget.Pivot.Center;
		SetButtonString ();
	}

	/// <summary>
	/// This constructor takes bottomtips directly, and the title has no default here.
	/// </summary>
	public ConfirmationVO (string description, string title, string bottomtips, int buttonFlag = BUTTON_OK_CANCEL, ConfirmCallback callBack = null, bool ignoreMask = false)
	{
		this.bottomtips = bottomtips;
		this.title = title;
		this.description = description;
		this.buttonFlag = buttonFlag;
		bIngoreMask = ignoreMask;
		this.confirmCallBack = callBack;
		// DescPivot starts centred; SetDescPivot can change it.
		DescPivot = UIWidget.Pivot.Center;
		SetButtonString ();
	}

	/// <summary>
	/// Auto-properties: ShowToggle starts false and TimeOut starts at 0 unless set.
	/// </summary>
	public bool ShowToggle {
		get;
		set;
	}

	public UIWidget.Pivot DescPivot {
		get;
		set;
	}

	public int TimeOut { 
		get;
		set;
	}

	/// <summary>
	/// Looks up the fixed keys with getLocalString, while the two-key overload below uses
	/// getString.
	/// </summary>
	public void SetButtonString ()
	{
		okKey = DataStr.getLocalString ("common.ok");
		cancelKey = DataStr.getLocalString ("common.cancel");
	}

	public void SetButtonString (string key1, string key2)
	{
		okKey = DataStr.getString (key1);
		cancelKey = DataStr.getString (key2);
	}

	/// <summary>
	/// Outside the constructors, this property is the only way to change bIngoreMask.
	/// </summary>
	public bool IngoreMask {
		get { return bIngoreMask; }
		set { bIngoreMask = value; }
	}

	/// <summary>
	/// Reads and writes the same description field, so both names always show the same text.
	/// </summary>
	public string Description { get { return description; } set { description = value; } }
}

/// <summary>
/// One more alias for the OK-only layout.
/// </summary>
public static class EnumConfirmationButtonStatus { public const int CONFIRM_ONLY = ConfirmationVO.BUTTON_OK; }
