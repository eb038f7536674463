// Stand-in for NGUI's UIRoot: the top of a UI, whose height in virtual pixels scales the UI to the screen; gives the UI-space screen size.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	/** The height of the screen in UI pixels, whatever the real screen's height. */
	public int manualHeight = 640;

	public int activeHeight
	{
		get { return Mathf.Max(2, manualHeight); }
	}

	/** The screen's height in UI pixels (of the first root; the screen's own without one). */
	public static int screenHeight
	{
		get { return list.Count > 0 ? list[0].activeHeight : Screen.height; }
	}

	/** The screen's width in UI pixels, keeping the screen's aspect. */
	public static int screenWidth
	{
		get { return Screen.height > 0 ? Mathf.RoundToInt((float)Screen.width * screenHeight / Screen.height) : Screen.width; }
	}

	/** Sends a message to every object of every root. */
	public static void Broadcast(string funcName, object param)
	{
		foreach (UIRoot root in list.ToArray())
		{
			if (root != null)
			{
				root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
