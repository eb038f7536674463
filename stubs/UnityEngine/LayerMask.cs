// Stand-in for UnityEngine.LayerMask: layer names and numbers (Unity's built-in layers; any other name gets the next free user layer, 8 to 31, once) and bit masks.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
		}

		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask m = new LayerMask();
			m.m_Mask = intVal;
			return m;
		}

		/** The layer number of a name, or -1 when all 32 layers are taken. */
		public static int NameToLayer(string layerName)
		{
			lock (names)
			{
				int i = System.Array.IndexOf(names, layerName);
				if (i >= 0)
				{
					return i;
				}
				if (string.IsNullOrEmpty(layerName))
				{
					return -1;
				}
				for (int j = 8; j < 32; j++)
				{
					if (names[j] == null)
					{
						names[j] = layerName;
						return j;
					}
				}
				return -1;
			}
		}

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0)
				{
					mask |= 1 << l;
				}
			}
			return mask;
		}
	}
}
