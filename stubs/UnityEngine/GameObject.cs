// Stand-in for UnityEngine.GameObject: a named object in a Transform hierarchy, with active flags, components, messages and look-ups.
// A placeholder (what a prefab or the scene would supply) fills the serialized object fields of the components it gets with blank children.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool rerooted;
		internal int placeholderDepth = -1;
		/** A placeholder that the game instantiated: it stands for a prefab asset, which no scene search finds. */
		internal bool copied;
		/** A root that DontDestroyOnLoad keeps through a level load. */
		internal bool keptOnLoad;
		bool m_active = true;
		Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			isAsset = !inScene;
			m_transform = new Transform();
			m_transform.Attach(this);
			components.Add(m_transform);
			if (inScene)
			{
				Engine.roots.Add(this);
			}
		}

		/** A blank object standing where a prefab, a scene object or an asset would be. */
		public static GameObject Placeholder(string name, bool inScene, int depth = 0)
		{
			GameObject go = new GameObject(name, inScene);
			go.placeholderDepth = depth;
			return go;
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public int layer { get; set; }

		public string tag { get; set; } = "Untagged";

		public bool isStatic { get; set; }

		public bool activeSelf
		{
			get { return m_active; }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parent)
				{
					if (!t.gameObject.m_active)
					{
						return false;
					}
				}
				return !isAsset && !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (m_active == value || destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			m_active = value;
			if (was != activeInHierarchy)
			{
				Engine.Propagate(this, !was);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (Transform t in m_transform.AllChildren())
			{
				t.gameObject.SetActive(state);
			}
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
			{
				return m_transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (placeholderDepth >= 0)
			{
				Engine.FillPlaceholder(c, placeholderDepth);
			}
			if (activeInHierarchy)
			{
				Engine.Activate(c);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			if (placeholderDepth >= 0 && Engine.prefabChildren.Contains(name) && type.Assembly != typeof(GameObject).Assembly && GetComponent(name) != null)
			{
				// such a child holds its own script only (a list clearing its items keeps it)
				return null;
			}
			if (placeholderDepth >= 0 && type.IsAbstract && typeof(Component).IsAssignableFrom(type))
			{
				type = Engine.Concrete(type, name, false);
			}
			if (placeholderDepth >= 0 && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
			{
				Component added = AddComponent(Engine.ItemKind(this, type));
				Engine.OwnPart(this, added);
				return added;
			}
			if (placeholderDepth >= 0 && type.IsAbstract && typeof(Component).IsAssignableFrom(type))
			{
				// a prefab is named after its view: asked for the view's base class, it answers that view
				foreach (Type t in type.Assembly.GetTypes())
				{
					if (!t.IsAbstract && type.IsAssignableFrom(t) && (t.Name == name || t.Name == name + "View"))
					{
						return AddComponent(t);
					}
				}
			}
			if (placeholderDepth >= 0 && type.IsAbstract && type.Assembly == typeof(GameObject).Assembly && typeof(Component).IsAssignableFrom(type))
			{
				// an abstract stand-in kind (UITweener) answers a blank one of its first concrete kind by name
				Type kind = null;
				foreach (Type t in type.Assembly.GetTypes())
				{
					if (!t.IsAbstract && type.IsAssignableFrom(t) && (kind == null || string.CompareOrdinal(t.Name, kind.Name) < 0))
					{
						kind = t;
					}
				}
				return kind != null ? AddComponent(kind) : null;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			Component[] all = GetComponentsInChildren(type, includeInactive);
			if (all.Length == 0 && placeholderDepth >= 0 && Engine.prefabChildren.Contains(type.Name))
			{
				// a prefab holds it on a child of its own
				Transform child = transform.Find(type.Name);
				if (child != null)
				{
					return child.gameObject.GetComponent(type);
				}
			}
			// a prefab that holds the kind as a prefab of its own to copy holds none of it
			return all.Length > 0 ? all[0] : placeholderDepth >= 0 && Engine.HoldsPrefab(this, type) ? null : GetComponent(type);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found);
			for (int i = found.Count == 0 && placeholderDepth >= 0 ? Engine.ChildCount(this, type) : 0; i > 0; i--)
			{
				// a prefab holds them on children of its own, each a whole item whose depths start again as a copy's do
				GameObject child = Placeholder(type.Name + found.Count, false, 0);
				child.isAsset = isAsset;
				child.transform.SetParentQuiet(m_transform);
				found.Add(child.GetComponent(type));
			}
			return found.ToArray();
		}

		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !m_active)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					found.Add(c);
				}
			}
			for (int i = 0; i < m_transform.childCount; i++)
			{
				m_transform.GetChild(i).gameObject.Collect(type, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponentNoPlaceholder<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				found.AddRange(t.gameObject.GetComponents<T>());
			}
			return found.ToArray();
		}

		internal T GetComponentNoPlaceholder<T>()
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				received |= Engine.Message(t.gameObject, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessageUpwards " + methodName + " has no receiver on " + name);
			}
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Transform t in m_transform.AllChildren())
			{
				if (t.gameObject.activeInHierarchy)
				{
					Engine.Message(t.gameObject, methodName, parameter);
				}
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		/** Finds an active object by name, or by a path of names joined by '/'. */
		public static GameObject Find(string name)
		{
			string path = name.TrimStart('/');
			foreach (GameObject root in Engine.Roots())
			{
				if (!root.activeInHierarchy)
				{
					continue;
				}
				if (path.Contains("/"))
				{
					int cut = path.IndexOf('/');
					if (root.name == path.Substring(0, cut))
					{
						Transform t = root.transform.Find(path.Substring(cut + 1));
						if (t != null && t.gameObject.activeInHierarchy)
						{
							return t.gameObject;
						}
					}
					continue;
				}
				foreach (Transform t in root.transform.AllChildren())
				{
					if (t.name == path && t.gameObject.activeInHierarchy)
					{
						return t.gameObject;
					}
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			if (all.Length == 0)
			{
				// no scene or prefab tagged it: a blank one stands for it
				GameObject blank = Placeholder(tag, false);
				blank.tag = tag;
				return blank;
			}
			return all[0];
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in Engine.Roots())
			{
				foreach (Transform t in root.transform.AllChildren())
				{
					if (t.gameObject.tag == tag && t.gameObject.activeInHierarchy)
					{
						found.Add(t.gameObject);
					}
				}
			}
			return found.ToArray();
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
		{
			GameObject copy = new GameObject(name, false);
			copy.m_active = m_active;
			copy.layer = layer;
			copy.tag = tag;
			copy.placeholderDepth = placeholderDepth;
			map[this] = copy;
			map[m_transform] = copy.m_transform;
			copy.m_transform.CopyPose(m_transform);
			foreach (Component c in components)
			{
				if (c == m_transform || c.destroyed)
				{
					continue;
				}
				Component cc = c.CloneFor(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.m_transform.SetParentQuiet(parent);
			for (int i = 0; i < m_transform.childCount; i++)
			{
				m_transform.GetChild(i).gameObject.CloneTree(map, copy.m_transform);
			}
			return copy;
		}

		/** Whether the object stands in a rerooted copy: a prefab that such a copy holds is copied as deep as it stands, which keeps prefabs that hold themselves bounded. */
		internal bool InRerooted()
		{
			for (Transform t = m_transform; t != null; t = t.parent)
			{
				if (t.gameObject.rerooted)
				{
					return true;
				}
			}
			return false;
		}

		/** A copy of a placeholder prefab is a whole prefab, however deep its original stood: its depths start again from its root and its blank parts are filled anew. */
		internal void Reroot(int shift)
		{
			rerooted = true;
			List<Transform> all = m_transform.AllChildren();
			foreach (Transform t in all)
			{
				if (t.gameObject.placeholderDepth >= 0)
				{
					t.gameObject.placeholderDepth = Math.Max(0, t.gameObject.placeholderDepth - shift);
				}
			}
			foreach (Transform t in all)
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (c != t && t.gameObject.placeholderDepth >= 0)
					{
						Engine.FillPlaceholder(c, t.gameObject.placeholderDepth);
					}
				}
			}
		}

		/** Makes a copied tree part of the scene: it wakes as a scene object does. */
		internal void EnterScene()
		{
			foreach (Transform t in m_transform.AllChildren())
			{
				t.gameObject.isAsset = false;
			}
			if (m_transform.parent == null)
			{
				Engine.roots.Add(this);
			}
			if (activeInHierarchy)
			{
				Engine.Propagate(this, true);
			}
		}

		internal void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			if (activeInHierarchy)
			{
				Engine.Propagate(this, false);
			}
			foreach (Transform t in m_transform.AllChildren())
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (c.awoken)
					{
						Engine.Call(c, "OnDestroy");
					}
					c.destroyed = true;
					Engine.Forget(c);
				}
				t.gameObject.destroyed = true;
			}
			m_transform.SetParentQuiet(null);
			Engine.roots.Remove(this);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
