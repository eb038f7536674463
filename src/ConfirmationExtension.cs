/*
 * Builds confirmation dialog descriptions and sends them off to be shown. GetConfirmationVO turns
 * a localization key into the description text. Each Set method changes the object it is given and
 * returns that same object, so the calls can be chained. ShowConfimView then sends the object in a
 * "showConfirmation" notification through ApplicationFacade. SimpleConfirmation is a single static
 * instance, so any setter called on it changes it for every later user.
 */
using UnityEngine;
using System;

public static class ConfirmationExtension
{
	/// <summary>
	/// A single shared instance with empty texts and only the OK button. Any setter called on it
	/// changes it for every caller, not just a copy.
	/// </summary>
	public static ConfirmationVO SimpleConfirmation = new ConfirmationVO (String.Empty, String.Empty, ConfirmationVO.BUTTON_OK, null);

	public static ConfirmationVO GetConfirmationVO (this string localKey, object para = null,
	                                               int buttonflag = ConfirmationVO.BUTTON_OK_CANCEL)
	{
		// A null or empty key gives a null description and skips the lookup. Otherwise para is
		// passed to DataStr.getString along with the key.
		string desc = string.IsNullOrEmpty (localKey) ? null : DataStr.getString (localKey, para);
		// The title is left null. The constructor still fills okKey and cancelKey with the common
		// OK and cancel labels.
		ConfirmationVO confirmationVO = new ConfirmationVO (desc, null, buttonflag);
		return confirmationVO;
	}

	public static ConfirmationVO GetConfirmationVOWithOneButton (string localKey = null, object para = null)
	{
		// This is not an extension method. With the default key of null, the result has a null
		// description and only the OK button.
		return GetConfirmationVO (localKey, para, ConfirmationVO.BUTTON_OK);
	}

	/// <summary>
	/// <para>提供一个语句插入将确认框显示出来. </para>
	/// </summary>
	public static void ShowConfimView (this ConfirmationVO confirmation)
	{
		// The object is passed on as it is, so any changes made after this call are made to the
		// same object.
		ApplicationFacade.Instance.SendNotification ("showConfirmation", confirmation);
	}

	public static ConfirmationVO SetButtonStatus (this ConfirmationVO confirmation, int buttonFlag)
	{
		confirmation.buttonFlag = buttonFlag;
		return confirmation;
	}

	public static ConfirmationVO SetLocalizationString (this ConfirmationVO confirmation, string newKey)
	{
		// The key is looked up with no parameter. The result then replaces the description through
		// SetInnerString.
		return confirmation.SetInnerString (DataStr.getString (newKey));
	}

	public static ConfirmationVO SetInnerString (this ConfirmationVO confirmation, string newString)
	{
		confirmation.Description = newString;
		return confirmation;
	}

	public static ConfirmationVO SetConfrimCallBack (this ConfirmationVO confirmation, ConfirmationVO.ConfirmCallback confirmCallback)
	{
		confirmation.confirmCallBack = confirmCallback;
		return confirmation;
	}

	/// <summary>
	/// This overload differs from the other only by its delegate type. It sets confirmWithSenderCB
	/// and leaves any confirmCallBack already set in place.
	/// </summary>
	public static ConfirmationVO SetConfrimCallBack (this ConfirmationVO confirmation, Action<object, bool> confirmCallback)
	{
		confirmation.confirmWithSenderCB = confirmCallback;
		return confirmation;
	}

	public static ConfirmationVO SetTimeOut (this ConfirmationVO confirmation, int timeout)
	{
		confirmation.TimeOut = timeout;
		return confirmation;
	}

	public static ConfirmationVO SetDescPivot (this ConfirmationVO confirmation, UIWidget.Pivot pivot)
	{
		confirmation.DescPivot = pivot;
		return confirmation;
	}

	public static ConfirmationVO SetShowToggle (this ConfirmationVO confirmation, bool showToggle = true)
	{
		confirmation.ShowToggle = showToggle;
		return confirmation;
	}
	public static ConfirmationVO SetOkClickHandler (this ConfirmationVO confirmation, Action _okClickHandler)
	{
		confirmation.OkClickHandler = _okClickHandler;
		return confirmation;
	}
	public static ConfirmationVO SetCancleClickHandler (this ConfirmationVO confirmation, Action _cancleClickHandler)
	{
		confirmation.CancleClickHandler = _cancleClickHandler;
		return confirmation;
	}
}
