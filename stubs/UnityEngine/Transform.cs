// Stand-in for UnityEngine.Transform: the parent and children of a GameObject, and its local and world pose.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform>();
		Transform m_parent;

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_parent == null ? this : m_parent.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// a placeholder stands for a prefab: the children it would hold are blank ones
			while (index >= children.Count && gameObject.placeholderDepth >= 0 && gameObject.placeholderDepth < Engine.PlaceholderDepth)
			{
				GameObject blank = GameObject.Placeholder(name + children.Count, false, gameObject.placeholderDepth + 1);
				blank.isAsset = gameObject.isAsset;
				blank.transform.SetParentQuiet(this);
			}
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/** This transform and everything under it, depth first. */
		internal List<Transform> AllChildren()
		{
			List<Transform> all = new List<Transform>();
			all.Add(this);
			for (int i = 0; i < all.Count; i++)
			{
				all.AddRange(all[i].children);
			}
			return all;
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		/// <summary>
		/// worldPositionStays is ignored here and the local pose is kept, so the world pose follows
		/// the new parent; Unity instead adjusts the local values to keep the world pose when the
		/// flag is true, as the parent setter and DetachChildren do.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent)
			{
				return;
			}
			bool was = gameObject.activeInHierarchy;
			SetParentQuiet(p);
			if (was != gameObject.activeInHierarchy)
			{
				Engine.Propagate(gameObject, !was);
			}
		}

		internal void SetParentQuiet(Transform p)
		{
			if (m_parent != null)
			{
				m_parent.children.Remove(this);
			}
			m_parent = p;
			if (p != null)
			{
				p.children.Add(this);
				Engine.roots.Remove(gameObject);
			}
			else if (!gameObject.isAsset && !gameObject.destroyed && !Engine.roots.Contains(gameObject))
			{
				Engine.roots.Add(gameObject);
			}
		}

		internal void CopyPose(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		public void DetachChildren()
		{
			foreach (Transform t in children.ToArray())
			{
				t.SetParent(null);
			}
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.m_parent)
			{
				if (t == p)
				{
					return true;
				}
			}
			return false;
		}

		public int GetSiblingIndex()
		{
			return m_parent == null ? 0 : m_parent.children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			if (m_parent != null)
			{
				m_parent.children.Remove(this);
				m_parent.children.Insert(Mathf.Clamp(index, 0, m_parent.children.Count), this);
			}
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		/** A child by name, or by a path of names joined by '/'. */
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
				{
					if (c.name == part)
					{
						next = c;
						break;
					}
				}
				// Unity's Find gives null for any missing child, but here that happens only when
				// the object is not a placeholder.
				if (next == null && t.gameObject.placeholderDepth >= 0)
				{
					// a placeholder stands for a prefab: the child it would hold is a blank one, however deep (a path asked for is bounded)
					GameObject blank = GameObject.Placeholder(part, false, t.gameObject.placeholderDepth + 1);
					blank.isAsset = t.gameObject.isAsset;
					blank.transform.SetParentQuiet(t);
					next = blank.transform;
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public Vector3 InverseTransformDirection(Vector3 d)
		{
			return Quaternion.Inverse(rotation) * d;
		}

		public void Translate(Vector3 translation)
		{
			localPosition += localRotation * translation;
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z));
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
