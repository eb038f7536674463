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

	/** The camera that touches are seen through: the first event system's, or (a placeholder scene has none) a blank orthographic one. */
	static Camera TouchCamera()
	{
		if (mainCamera != null)
		{
			return mainCamera;
		}
		if (blankCamera == null)
		{
			// pixel-perfect, as NGUI's UIRoot makes it: a world unit is a pixel
			blankCamera = new GameObject("UICamera").AddComponent<Camera>();
			blankCamera.orthographicSize = Screen.height / 2f;
		}
		return blankCamera;
	}

	static Camera blankCamera;

	/** Drags an object onto a target as a touch would: press, moves (OnDrag) of a slow drag that carry it from its place on screen to the target's, release, then OnDrop(the object) on the target; step runs a frame after the press and after the moves. A move shorter than a drag goes out and back. */
	public static void Drag(GameObject go, GameObject target, System.Action step)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		MouseOrTouch touch = GetTouch(-1);
		currentTouchID = -1;
		currentTouch = touch;
		current = list.Count > 0 ? list[0] : null;
		currentCamera = TouchCamera();
		touch.current = go;
		touch.pressed = go;
		touch.clickNotification = ClickNotification.None;
		hoveredObject = go;
		Notify(go, "OnPress", true);
		selectedObject = go;
		step();

		Vector3 from = currentCamera.WorldToScreenPoint(go.transform.position);
		Vector3 to = currentCamera.WorldToScreenPoint(target.transform.position);
		Vector2 way = new Vector2(to.x - from.x, to.y - from.y);
		List<Vector2> moves = new List<Vector2>();
		if (way.magnitude < 40f)
		{
			moves.Add(new Vector2(-40f, 0f));
			way += new Vector2(40f, 0f);
		}
		int count = Mathf.Max(1, Mathf.CeilToInt(way.magnitude / 20f));
		for (int i = 0; i < count; i++)
		{
			moves.Add(way / count);
		}
		foreach (Vector2 move in moves)
		{
			touch.delta = move;
			touch.pos += move;
			Notify(go, "OnDrag", move);
		}
		step();

		touch.current = target;
		hoveredObject = target;
		currentTouch = touch;
		Notify(go, "OnPress", false);
		if (target != go)
		{
			Notify(target, "OnDrop", go);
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
