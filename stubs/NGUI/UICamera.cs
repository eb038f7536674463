// Stand-in for NGUI's UICamera: the event system's state (current touch, camera, selection, hovered object) and its message delivery; UICamera.Click delivers a tap as NGUI would.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta
	}

	/** One mouse button or finger: where it is, how it moved, and what it touches. */
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public GameObject current;
		public GameObject pressed;
		public float clickTime;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static RaycastHit lastHit;
	public static UICamera current;
	public static Camera currentCamera;
	public static int currentTouchID = -1;
	public static MouseOrTouch currentTouch;
	public static GameObject hoveredObject;

	static readonly Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();
	static GameObject selected;

	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	/** The camera of the first event system: the one the UI is seen through. */
	public static Camera mainCamera
	{
		get { return list.Count > 0 && list[0] != null ? list[0].cachedCamera : null; }
	}

	/** The object that has the focus (the one last pressed); changing it tells the old one OnSelect(false) and the new one OnSelect(true). */
	public static GameObject selectedObject
	{
		get { return selected; }
		set
		{
			if (selected == value)
			{
				return;
			}
			GameObject old = selected;
			selected = value;
			if (old != null)
			{
				Notify(old, "OnSelect", false);
			}
			if (value != null)
			{
				Notify(value, "OnSelect", true);
			}
		}
	}

	/** The state of a touch by id (-1 is the left mouse button), made when first asked for. */
	internal static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!touches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			touches[id] = touch;
		}
		return touch;
	}

	/** Forgets a touch, so what it pressed gets no more of its events. */
	public static void RemoveTouch(int id)
	{
		touches.Remove(id);
	}

	/** Sends a message with an argument to an active object's scripts; nobody needs to receive it. */
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			if (funcName == "OnInput" && go.placeholderDepth >= 0 && go.GetComponents<UIInput>().Length == 0 && go.GetComponents<UILabel>().Length > 0)
			{
				// a placeholder's label shows what the prefab's input holds: typed text goes to that input
				go.AddComponent<UIInput>();
				go.SendMessage("OnSelect", selected == go, SendMessageOptions.DontRequireReceiver);
			}
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	/** Taps an object as a mouse click would: press, release, then click, to the object itself. An object whose collider is disabled cannot be hit. */
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		Collider col = go.collider;
		if (col != null && !col.enabled)
		{
			return;
		}
		MouseOrTouch touch = GetTouch(-1);
		touch.current = go;
		touch.pressed = go;
		touch.delta = Vector2.zero;
		touch.clickNotification = ClickNotification.Always;
		currentTouchID = -1;
		currentTouch = touch;
		current = list.Count > 0 ? list[0] : null;
		currentCamera = mainCamera;
		hoveredObject = go;
		// the ray that found the object hit its collider (a placeholder's blank one)
		lastHit = new RaycastHit { collider = col ?? go.GetComponent<BoxCollider>(), point = go.transform.position };

		Notify(go, "OnPress", true);
		selectedObject = go;
		Notify(go, "OnPress", false);
		if (touch.clickNotification != ClickNotification.None && touches.ContainsKey(-1))
		{
			touch.clickTime = Time.realtimeSinceStartup;
			Notify(go, "OnClick", null);
		}
		touch.pressed = null;
		currentTouch = null;
		currentTouchID = -100;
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
