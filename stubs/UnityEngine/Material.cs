// Stand-in for UnityEngine's Shader, Material, Renderer and MeshRenderer: materials keep their shader and property values; renderers hold materials (no drawing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		Shader(string name)
		{
			this.name = name;
		}

		/** The shader of that name: any name is known, and the same name gives the same shader. */
		public static Shader Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			Shader s;
			// Unity gives null for a shader name it does not know, while here every new name makes
			// a shader and keeps it under that name.
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader(name);
				shaders[name] = s;
			}
			return s;
		}

		/// <summary>
		/// This is always true here, whereas Unity answers whether the shader can run on the
		/// current graphics hardware.
		/// </summary>
		public bool isSupported
		{
			get { return true; }
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		int m_renderQueue = -1;

		Material() : this(Shader.Find("Standard"))
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get; set; }

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return Get("_MainTex_ST_offset", Vector2.zero); }
			set { properties["_MainTex_ST_offset"] = value; }
		}

		public Vector2 mainTextureScale
		{
			get { return Get("_MainTex_ST_scale", Vector2.one); }
			set { properties["_MainTex_ST_scale"] = value; }
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		/** The queue set, or the usual transparent queue (3000) when none was. */
		public int renderQueue
		{
			// Unity reports the shader's own queue while the material sets none, but this stub
			// gives 3000 whatever the shader.
			get { return m_renderQueue < 0 ? 3000 : m_renderQueue; }
			set { m_renderQueue = value; }
		}

		public bool HasProperty(string propertyName)
		{
			// Unity asks the material's shader whether it declares the property. Here only
			// properties already set on this material, plus _MainTex and _Color, count, so a
			// shader's other properties read as absent until something sets them.
			return properties.ContainsKey(propertyName) || propertyName == "_MainTex" || propertyName == "_Color";
		}

		public void SetFloat(string propertyName, float value)
		{
			properties[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			return Get(propertyName, 0f);
		}

		public void SetInt(string propertyName, int value)
		{
			properties[propertyName] = (float)value;
		}

		public int GetInt(string propertyName)
		{
			return (int)Get(propertyName, 0f);
		}

		public void SetColor(string propertyName, Color value)
		{
			properties[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			return Get(propertyName, Color.white);
		}

		public void SetVector(string propertyName, Vector4 value)
		{
			properties[propertyName] = value;
		}

		public Vector4 GetVector(string propertyName)
		{
			return Get(propertyName, Vector4.zero);
		}

		public void SetTexture(string propertyName, Texture value)
		{
			properties[propertyName] = value;
		}

		public Texture GetTexture(string propertyName)
		{
			return Get<Texture>(propertyName, null);
		}

		public void CopyPropertiesFromMaterial(Material mat)
		{
			foreach (KeyValuePair<string, object> p in mat.properties)
			{
				properties[p.Key] = p.Value;
			}
			m_renderQueue = mat.m_renderQueue;
		}

		T Get<T>(string propertyName, T fallback)
		{
			object v;
			return properties.TryGetValue(propertyName, out v) && v is T ? (T)v : fallback;
		}
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		/** Drawn: enabled on an active object (there is no view frustum to leave). */
		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set
			{
				shared = new Material[] { value };
				instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])shared.Clone(); }
			set
			{
				shared = value == null ? new Material[0] : (Material[])value.Clone();
				instanced = false;
			}
		}

		/** The renderer's own copy of its material, made on first use (a default material when it has none). */
		public Material material
		{
			get
			{
				Instance();
				return shared[0];
			}
			set
			{
				sharedMaterial = value;
				instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])shared.Clone();
			}
			set
			{
				sharedMaterials = value;
				instanced = true;
			}
		}

		/** The world-space box of the object's position (no mesh: it has no size). */
		public Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		void Instance()
		{
			if (shared.Length == 0)
			{
				shared = new Material[] { new Material(Shader.Find("Standard")) };
			}
			else if (!instanced)
			{
				for (int i = 0; i < shared.Length; i++)
				{
					if (shared[i] != null)
					{
						Material copy = new Material(shared[i]);
						copy.name = shared[i].name + " (Instance)";
						shared[i] = copy;
					}
				}
			}
			instanced = true;
		}

		internal override void ResetCopy()
		{
			base.ResetCopy();
			shared = (Material[])shared.Clone();
			instanced = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential,
		ExponentialSquared
	}
}
