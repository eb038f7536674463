// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: components on a GameObject, their enabled flag, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Component : Object
	{
		GameObject m_gameObject;
		internal bool awoken;
		internal bool started;
		/** which of the frame's methods its kind has (Engine.FrameMethods), -1 until asked */
		internal int frameMethods = -1;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject == null ? null : m_gameObject.transform; }
		}

		public override string name
		{
			get { return m_gameObject == null ? base.name : m_gameObject.name; }
			set { if (m_gameObject != null) m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		internal void Attach(GameObject go)
		{
			m_gameObject = go;
		}

		internal Component CloneFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.m_gameObject = go;
			c.awoken = false;
			c.started = false;
			c.ResetCopy();
			return c;
		}

		internal virtual void ResetCopy()
		{
		}

		internal void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			Behaviour b = this as Behaviour;
			if (b != null && b.enabled && awoken && m_gameObject.activeInHierarchy)
			{
				Engine.Call(this, "OnDisable");
			}
			if (awoken)
			{
				Engine.Call(this, "OnDestroy");
			}
			destroyed = true;
			m_gameObject.components.Remove(this);
			Engine.Forget(this);
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_gameObject.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return m_gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return m_gameObject.GetComponents(type);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return m_gameObject.GetComponentInChildren<T>(includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return m_gameObject.GetComponentInChildren(type, includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return m_gameObject.GetComponentsInChildren(type, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return m_gameObject.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return m_gameObject.GetComponentsInParent<T>(includeInactive);
		}

		public bool CompareTag(string value)
		{
			return m_gameObject.CompareTag(value);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.SendMessageUpwards(methodName, value, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			m_gameObject.SendMessageUpwards(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			m_gameObject.BroadcastMessage(methodName, parameter, options);
		}
	}

	public partial class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				if (awoken && !destroyed && gameObject.activeInHierarchy)
				{
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal override void ResetCopy()
		{
			coroutines = new List<Coroutine>();
		}

		/// <summary>
		/// Starts false and is only stored here; Unity's starts true and, when turned off, lets
		/// OnGUI skip its layout pass.
		/// </summary>
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				return null;
			}
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			coroutines.Add(c);
			Engine.coroutines.Add(c);
			c.Advance();
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			Coroutine c = StartCoroutine(Engine.Invoke(this, methodName, value) as IEnumerator);
			if (c != null)
			{
				c.methodName = methodName;
			}
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.Stop();
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.routine == routine)
				{
					c.Stop();
				}
			}
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.methodName == methodName)
				{
					c.Stop();
				}
			}
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				c.Stop();
			}
		}

		public void Invoke(string methodName, float time)
		{
			Engine.timers.Add(new Engine.Timer(this, methodName, time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.timers.Add(new Engine.Timer(this, methodName, time, repeatRate));
		}

		public void CancelInvoke()
		{
			Engine.timers.RemoveAll(t => t.owner == this);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.timers.RemoveAll(t => t.owner == this && t.method == methodName);
		}

		public bool IsInvoking()
		{
			return Engine.timers.Exists(t => t.owner == this);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.timers.Exists(t => t.owner == this && t.method == methodName);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
