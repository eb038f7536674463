// Stand-in for NGUI's SpringPanel and SpringPosition: ease an object's local position to a target (a panel keeps its clipped area still in the world meanwhile), then stop and tell onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUISpring.Step(before, target, strength, Time.unscaledDeltaTime);
		// Both springs here stop within a fixed distance of the target. NGUI's SpringPanel and
		// SpringPosition scale that distance with how far the object has to go when they start.
		bool done = (after - target).sqrMagnitude < NGUISpring.Threshold;
		if (done)
		{
			after = target;
		}
		t.localPosition = after;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0)
		{
			Vector3 offset = after - before;
			Vector4 cr = panels[0].clipRange;
			cr.x -= offset.x;
			cr.y -= offset.y;
			panels[0].clipRange = cr;
		}
		UIDraggablePanel[] drags = GetComponents<UIDraggablePanel>();
		if (drags.Length > 0)
		{
			drags[0].UpdateScrollbars(false);
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}

	/** Springs go's local position to pos; strength is how fast (about 1/strength seconds to get most of the way). */
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = NGUISpring.Step(before, target, strength, Time.unscaledDeltaTime);
		bool done = (after - target).sqrMagnitude < NGUISpring.Threshold;
		if (done)
		{
			after = target;
		}
		t.localPosition = after;
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}

	/** Springs go's local position to pos. */
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPosition>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

static class NGUISpring
{
	/** Squared distance under which a spring is at its target. */
	internal const float Threshold = 0.0025f;

	/** One step of an exponential approach: the gap shrinks by a factor e^(-strength * dt). */
	internal static Vector3 Step(Vector3 from, Vector3 to, float strength, float dt)
	{
		return Vector3.Lerp(from, to, 1f - Mathf.Exp(-strength * dt));
	}
}
