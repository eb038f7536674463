// Stand-in for UnityEngine.Object: names, instantiation that copies a hierarchy, destruction, and Unity's null test for destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public HideFlags hideFlags { get; set; }

		/// <summary>
		/// Two live objects can share this number, since runtime hash codes are not guaranteed
		/// unique, whereas Unity gives each live object its own instance ID.
		/// </summary>
		public int GetInstanceID()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && destroyed);
		}

		public override int GetHashCode()
		{
			return GetInstanceID();
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null)
			{
				return;
			}
			if (t > 0f)
			{
				Engine.Later(t, () => Destroy(obj));
				return;
			}
			Engine.destroyQueue.Add(obj);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored here, so assets are destroyed like anything else; Unity
		/// refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if (obj == null)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.DestroyNow();
			}
			else if (obj is Component)
			{
				((Component)obj).DestroyNow();
			}
			else
			{
				obj.destroyed = true;
			}
		}

		public static void DestroyObject(Object obj, float t = 0f)
		{
			Destroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
			{
				// Unity warns about, and skips, an object that is not a root (or a component on
				// one); this stub marks the root of the object's hierarchy instead.
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject root in Engine.Roots())
			{
				if (!root.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in root.GetComponentsInChildren(type, false))
				{
					Transform t = c.transform;
					while (t != null && !t.gameObject.copied)
					{
						t = t.parent;
					}
					if (t == null)
					{
						found.Add(c);
					}
				}
				if (type == typeof(GameObject))
				{
					found.Add(root);
				}
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return Instantiate<T>(original, parent, false);
		}

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			// worldPositionStays is ignored in this stub, while Unity keeps the copy's world
			// position and rotation when it is true.
			return (T)Copy(original, parent);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = (T)Copy(original, null);
			Transform t = copy is GameObject ? ((GameObject)(Object)copy).transform : copy is Component ? ((Component)(Object)copy).transform : null;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Copy(original, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate<Object>(original, position, rotation);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Copy(original, parent);
		}

		static Object Copy(Object original, Transform parent)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				Object plain = (Object)original.MemberwiseClone();
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			source.copied = source.placeholderDepth >= 0;
			GameObject copy = source.CloneTree(map, parent);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values)
			{
				if (o is Component)
				{
					Remap(o, map);
				}
			}
			if (source.placeholderDepth > 0 && !source.InRerooted())
			{
				copy.Reroot(source.placeholderDepth);
			}
			copy.EnterScene();
			return original is GameObject ? copy : map[original];
		}

		static void Remap(Object target, Dictionary<Object, Object> map)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target);
					Object o = v as Object;
					if (v is Delegate)
					{
						// events and callbacks are not serialized: the copy starts without them
						f.SetValue(target, null);
					}
					else if (o != null && map.ContainsKey(o))
					{
						f.SetValue(target, map[o]);
					}
					else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
						{
							Object e = a.GetValue(i) as Object;
							if (e != null && map.ContainsKey(e))
							{
								a.SetValue(map[e], i);
							}
						}
						f.SetValue(target, a);
					}
					else if (v is IList && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in (IList)v)
						{
							Object eo = e as Object;
							l.Add(eo != null && map.ContainsKey(eo) ? map[eo] : e);
						}
						f.SetValue(target, l);
					}
				}
			}
		}
	}

	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}
}
