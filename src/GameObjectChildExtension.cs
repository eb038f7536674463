using UnityEngine;

/// <summary>
/// adds a copy of a prefab under a GameObject (at its origin, on its layer) and returns the copy's component T.
/// </summary>
public static class GameObjectChildExtension
{
	/// <summary>
	/// the prefab is loaded from Resources; null when it is not there.
	/// </summary>
	public static T AddChild<T>(this GameObject parent, string prefabPath) where T : Component
	{
		GameObject prefab = Resources.Load(prefabPath) as GameObject;
		if (prefab == null)
		{
			return null;
		}
		return parent.AddChild<T>(prefab.GetComponent<T>());
	}

	public static T AddChild<T>(this GameObject parent, T prefab) where T : Component
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject child = NGUITools.AddChild(parent, prefab.gameObject);
		return child != null ? child.GetComponent<T>() : null;
	}
}
