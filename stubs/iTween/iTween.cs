// Stand-in for iTween: a component added to the target that moves, scales, rotates, shakes or tweens a value over time from a hashtable of arguments, then sends its callbacks.
using System;
using System.Collections;
using DG.Tweening.Core;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic
	}

	static readonly System.Random random = new System.Random();

	/** What it animates: move, scale, rotate, shake or value; null on a blank component, which does nothing. */
	string type;
	Hashtable args;
	float time = 1f;
	float delay;
	float elapsed;
	EaseType easeType = EaseType.easeOutExpo;
	bool isLocal;
	bool begun;
	bool stopped;
	object from;
	object to;

	/** Builds the argument table from name, value pairs. */
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash needs name, value pairs.");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/** Moves to "position" (world, or local with "islocal"). */
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	/** Scales to "scale" (or from "from" to "to"). */
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale");
	}

	/** Rotates to the euler angles "rotation", each axis the short way round. */
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "rotate");
	}

	/** Tweens "from" to "to" (float, Vector2 or Vector3), sending each value to "onupdate". */
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "value");
	}

	/** Shakes the position by up to "amount" (or "x", "y", "z"), less and less, then puts it back. */
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, "shake");
	}

	public static void Stop(GameObject target)
	{
		Stop(target, false);
	}

	public static void Stop(GameObject target, bool includechildren)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in includechildren ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>())
		{
			tween.Stop();
		}
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		if (target == null)
		{
			return;
		}
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.type == type)
			{
				old.Stop();
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = clean;
		tween.time = Number(clean["time"], 1f);
		tween.delay = Number(clean["delay"], 0f);
		tween.isLocal = clean["islocal"] is bool && (bool)clean["islocal"];
		object ease = clean["easetype"];
		if (ease is EaseType)
		{
			tween.easeType = (EaseType)ease;
		}
		else if (ease != null && !Enum.TryParse(ease.ToString(), true, out tween.easeType))
		{
			tween.easeType = EaseType.linear;
		}
	}

	static float Number(object value, float fallback)
	{
		return value == null ? fallback : Convert.ToSingle(value);
	}

	void Stop()
	{
		stopped = true;
		Destroy(this);
	}

	Vector3 Position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (isLocal)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	Vector3 Euler
	{
		get { return isLocal ? transform.localEulerAngles : transform.eulerAngles; }
		set
		{
			if (isLocal)
			{
				transform.localEulerAngles = value;
			}
			else
			{
				transform.eulerAngles = value;
			}
		}
	}

	/** Takes the start values once the delay is over. */
	void Begin()
	{
		switch (type)
		{
			case "move":
				from = Position;
				to = args["position"] is Transform ? ((Transform)args["position"]).position : args["position"] ?? from;
				break;
			case "scale":
				if (args["from"] is Vector3)
				{
					transform.localScale = (Vector3)args["from"];
				}
				from = transform.localScale;
				to = args["scale"] is Transform ? ((Transform)args["scale"]).localScale : args["scale"] ?? args["to"] ?? from;
				break;
			case "rotate":
				Vector3 start = Euler;
				Vector3 end = args["rotation"] is Vector3 ? (Vector3)args["rotation"] : start;
				from = start;
				to = new Vector3(start.x + Turn(start.x, end.x), start.y + Turn(start.y, end.y), start.z + Turn(start.z, end.z));
				break;
			case "value":
				from = args["from"];
				to = args["to"];
				break;
			case "shake":
				from = Position;
				to = args["amount"] is Vector3 ? (Vector3)args["amount"] : new Vector3(Number(args["x"], 0f), Number(args["y"], 0f), Number(args["z"], 0f));
				break;
		}
	}

	/** The shortest signed turn from angle a to angle b, in degrees. */
	static float Turn(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f)
		{
			d -= 360f;
		}
		else if (d < -180f)
		{
			d += 360f;
		}
		return d;
	}

	static object Lerp(object a, object b, float e)
	{
		if (a is Vector3 && b is Vector3)
		{
			return (Vector3)a + ((Vector3)b - (Vector3)a) * e;
		}
		if (a is Vector2 && b is Vector2)
		{
			return (Vector2)a + ((Vector2)b - (Vector2)a) * e;
		}
		if (a != null && b != null && !(a is Vector3) && !(a is Vector2))
		{
			float fa = Number(a, 0f);
			return fa + (Number(b, 0f) - fa) * e;
		}
		return e >= 1f ? b : a;
	}

	/** Shows the tween at fraction p of its time; returns the current value. */
	object Apply(float p)
	{
		float e = p >= 1f ? 1f : EaseCurve.Evaluate(easeType.ToString().StartsWith("ease", StringComparison.Ordinal) ? easeType.ToString().Substring(4) : easeType.ToString(), p);
		switch (type)
		{
			case "move":
				Position = (Vector3)Lerp(from, to, e);
				return Position;
			case "scale":
				transform.localScale = (Vector3)Lerp(from, to, e);
				return transform.localScale;
			case "rotate":
				Vector3 euler = (Vector3)Lerp(from, to, e);
				Euler = euler;
				return euler;
			case "shake":
				Vector3 amount = (Vector3)to * (1f - p);
				Position = p >= 1f ? (Vector3)from : (Vector3)from + new Vector3(Shake(amount.x), Shake(amount.y), Shake(amount.z));
				return Position;
			default:
				return Lerp(from, to, e);
		}
	}

	static float Shake(float amount)
	{
		return (float)(random.NextDouble() * 2.0 - 1.0) * amount;
	}

	/** Sends the callback named by args[name] to args[name + "target"] (or this object) with args[name + "params"] or the given value. */
	void Callback(string name, object value)
	{
		string method = args[name] as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = args.ContainsKey(name + "target") ? args[name + "target"] as GameObject : gameObject;
		if (receiver == null)
		{
			return;
		}
		receiver.SendMessage(method, args.ContainsKey(name + "params") ? args[name + "params"] : value, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (type == null || stopped)
		{
			return;
		}
		float dt = Time.deltaTime;
		if (!begun)
		{
			delay -= dt;
			if (delay > 0f)
			{
				return;
			}
			begun = true;
			Begin();
			dt = -delay;
		}
		elapsed += dt;
		float p = time > 0f ? Math.Min(elapsed / time, 1f) : 1f;
		object value = Apply(p);
		Callback("onupdate", type == "value" ? value : null);
		if (p >= 1f && !stopped)
		{
			Stop();
			Callback("oncomplete", null);
		}
	}
}
