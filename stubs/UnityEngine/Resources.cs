// Stand-in for UnityEngine.Resources and TextAsset: prefabs load as placeholders, other assets as blank instances, text assets from files under a folder the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		/** The folder that holds the text assets (path + .txt, .json, .bytes...); null: there are none. */
		public static string root;

		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			if (systemTypeInstance == typeof(Object))
			{
				systemTypeInstance = null;
			}
			Type type = systemTypeInstance ?? (FindText(path) != null ? typeof(TextAsset) : typeof(GameObject));
			string key = path + ":" + (typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type).FullName;
			Object asset;
			if (!cache.TryGetValue(key, out asset) || asset == null)
			{
				if (type == typeof(TextAsset))
				{
					string file = FindText(path);
					if (file == null)
					{
						return null;
					}
					asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = LastSegment(path);
				}
				else
				{
					asset = Blank(LastSegment(path), typeof(Component).IsAssignableFrom(type) ? typeof(GameObject) : type);
				}
				cache[key] = asset;
			}
			if (typeof(Component).IsAssignableFrom(type))
			{
				return ((GameObject)asset).GetComponent(type);
			}
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return (T[])LoadAll(path, typeof(T));
		}

		/** The assets in a folder: its text files as text assets (no other kind of asset exists). */
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> found = new List<Object>();
			string dir = string.IsNullOrEmpty(root) ? null : Path.Combine(root, path);
			if (dir != null && Directory.Exists(dir) && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
				{
					if (Array.IndexOf(textExtensions, Path.GetExtension(file)) >= 0)
					{
						found.Add(Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file), typeof(TextAsset)));
					}
				}
			}
			return ToArray(found, systemTypeInstance);
		}

		/** Every loaded object of the type: in the scene (active or not) and among loaded prefabs. */
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			List<Object> found = new List<Object>();
			List<GameObject> trees = new List<GameObject>(Engine.Roots());
			foreach (Object o in cache.Values)
			{
				if (o is GameObject && o)
				{
					trees.Add((GameObject)o);
				}
				else if (type.IsInstanceOfType(o) && o)
				{
					found.Add(o);
				}
			}
			foreach (GameObject root in trees)
			{
				foreach (Transform t in root.transform.AllChildren())
				{
					if (type == typeof(GameObject))
					{
						found.Add(t.gameObject);
					}
					else
					{
						found.AddRange(t.gameObject.GetComponents(type));
					}
				}
			}
			return ToArray(found, type);
		}

		/** An array whose element type is the type asked for, so callers can cast it to T[]. */
		static Object[] ToArray(List<Object> objects, Type type)
		{
			Array result = Array.CreateInstance(type, objects.Count);
			for (int i = 0; i < objects.Count; i++)
			{
				result.SetValue(objects[i], i);
			}
			return (Object[])result;
		}

		/** Forgets a loaded asset: the next load of its path gives a new one. */
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(cache))
			{
				if (ReferenceEquals(p.Value, assetToUnload))
				{
					cache.Remove(p.Key);
				}
			}
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		/** A blank asset of the type: a placeholder prefab for GameObject (or a Component, or any Object), a blank instance otherwise. */
		internal static Object Blank(string name, Type type)
		{
			if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = GameObject.Placeholder(name, false);
				return typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
			}
			if (type == typeof(Shader))
			{
				return Shader.Find(name);
			}
			if (type == typeof(Texture))
			{
				type = typeof(Texture2D);
			}
			Object blank = type == typeof(TextAsset) ? new TextAsset("") : (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}

		static string FindText(string path)
		{
			if (string.IsNullOrEmpty(root))
			{
				return null;
			}
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
				{
					return file;
				}
			}
			return null;
		}

		static string LastSegment(string path)
		{
			return path.Substring(path.LastIndexOf('/') + 1);
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			m_bytes = Encoding.UTF8.GetBytes(text ?? "");
		}

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}

		/** The bytes as UTF-8 text, without a byte order mark. */
		public string text
		{
			get
			{
				int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
