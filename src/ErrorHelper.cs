/*
 * In development builds, shows the exception's message and stack trace in a confirmation view; in
 * every build, it then rethrows the exception.
 */
using System;
using UnityEngine;


public static class ErrorHelper {

	/// <summary>
	/// 当Error不能Try Catch的时候 调用该方法
	/// </summary>
	/// <param name="e"></param>
	public static void ShowError(Exception e)
	{
		if (Versions.isDevelop)
		{
			ConfirmationExtension.ShowConfimView(ConfirmationExtension.GetConfirmationVO(string.Format("{0}\n{1}", e.Message, e.StackTrace), null, 3));
		}
		else
		{
		}
		
		throw e;
	}
}
