// Stand-in for NGUI's NGUITools: helpers to add children and widgets, find components above an object or the camera of a layer, and test activity.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/** A new empty child of parent, at its origin, on its layer. */
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		Attach(go, parent);
		return go;
	}

	/** A copy of prefab made a child of parent, at its origin, on its layer. */
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null)
		{
			Attach(go, parent);
		}
		return go;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		if (parent == null)
		{
			return;
		}
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	/** A new widget of type T on a child of go, drawn above the widgets already there, 100 units wide and high. */
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			depth = Mathf.Max(depth, w.depth + 1);
		}
		GameObject child = AddChild(go);
		child.name = typeof(T).Name;
		T widget = child.AddComponent<T>();
		widget.depth = depth;
		child.transform.localScale = new Vector3(100f, 100f, 1f);
		return widget;
	}

	/** The component of type T on go or the nearest object above it that has one. */
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : go.GetComponentInParent<T>();
	}

	/** The first camera that sees the given layer. */
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera>())
		{
			if ((cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/** Sorts keeping the order of equal items, as List.Sort does not. */
	internal static void StableSort<T>(List<T> list, Comparison<T> comparison)
	{
		List<T> copy = new List<T>(list);
		list.Clear();
		int[] order = new int[copy.Count];
		for (int i = 0; i < order.Length; i++)
		{
			order[i] = i;
		}
		Array.Sort(order, (a, b) =>
		{
			int c = comparison(copy[a], copy[b]);
			return c != 0 ? c : a.CompareTo(b);
		});
		foreach (int i in order)
		{
			list.Add(copy[i]);
		}
	}
}
