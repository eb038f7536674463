using System.Collections.Generic;
using UnityEngine;

/**
 * What the back key (Android's escape) does: screens and dialogs register the method it should call on
 * their GameObject while they are shown, with a priority (a dialog over a screen).
 */
public static class EscapeResponseManager
{
	public static class Priority
	{
		/** a screen */
		public const int Normal = 0;
		/** a dialog or pop-up over a screen */
		public const int PopUp = 1;
	}

	private class Response
	{
		public GameObject target;
		public string method;
		public int priority;
	}

	private static readonly List<Response> mResponses = new List<Response>();

	/**
	 * Makes the back key send method to target (replacing what target had registered).
	 */
	/** set when the back key asked to quit the game */
	public static bool QuitGame;

	public static void RegisterResponse(GameObject target, string method, int priority = Priority.Normal)
	{
		if (target == null || string.IsNullOrEmpty(method))
		{
			return;
		}
		UnRegisterResponse(target);
		Response response = new Response();
		response.target = target;
		response.method = method;
		response.priority = priority;
		mResponses.Add(response);
	}

	public static void UnRegisterResponse(GameObject target)
	{
		mResponses.RemoveAll(r => r.target == null || r.target == target);
	}

	/**
	 * Read once a frame: the back key sends the method of the shown response with the highest priority (of equals,
	 * the last registered); with none shown, it asks to quit the game.
	 */
	public static void CheckBackKey()
	{
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		Response top = null;
		foreach (Response r in mResponses)
		{
			if (r.target != null && r.target.activeInHierarchy && (top == null || r.priority >= top.priority))
			{
				top = r;
			}
		}
		if (top == null)
		{
			QuitGame = true;
			return;
		}
		top.target.SendMessage(top.method, SendMessageOptions.DontRequireReceiver);
	}
}
