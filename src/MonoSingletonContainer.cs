/*
 * Gives access to a shared container component, searching the scene on every access and creating a
 * new GameObject when none exists.
 */
using UnityEngine;


public class MonoSingletonContainer : MonoBehaviour {

	static MonoSingletonContainer _instance;

	public static MonoSingletonContainer Instance
	{
		get
		{
			_instance = FindObjectOfType<MonoSingletonContainer>();

			if (_instance == null) {
				_instance = new GameObject("MonoSingletonContainer").AddComponent<MonoSingletonContainer>();
			}

			return _instance;
		}
	}
}
