// Stand-in for the iTween plug-in: one component a tween that moves, turns, scales, colours or counts over player frames, then calls its oncomplete.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only three of iTween's ease types exist here, so any other easetype name makes Enum.Parse
	/// throw instead of picking that curve.
	/// </summary>
	public enum EaseType { linear, easeInBack, easeInExpo }

	string type;
	Hashtable args;
	float startedAt, duration, delay;
	Vector3 from, to;
	Color fromColor, toColor;
	bool local, started;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[((string)args[i]).ToLowerInvariant()] = args[i + 1];
		return h;
	}

	static void Launch(GameObject target, Hashtable args, string type)
	{
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = args;
		t.duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1;
		t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0;
		t.local = args.ContainsKey("islocal") && (bool)args["islocal"];
		t.startedAt = Time.time;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "moveby"); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotateadd"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	public static void Stab(GameObject target, Hashtable args) { Launch(target, args, "stab"); }

	public static void Stop() { foreach (iTween t in FindAll()) Destroy(t); }
	public static void Stop(GameObject target) { foreach (iTween t in FindAll().Where(t => t.gameObject == target)) Destroy(t); }
	public static void Stop(string type) { foreach (iTween t in FindAll().Where(t => t.type == type)) Destroy(t); }

	static iTween[] FindAll() { return Engine.Components<iTween>(); }

	/// <summary>The target vector: a whole value under its key, else the current one with x, y, z replaced or added.</summary>
	Vector3 Target(Vector3 current, string key, bool add)
	{
		if (args.ContainsKey(key)) return args[key] is Transform ? ((Transform)args[key]).position : (Vector3)args[key];
		Vector3 v = add ? Vector3.zero : current;
		if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
		return add ? current + v : v;
	}

	Vector3 Euler { get { return (local ? transform.localRotation : transform.rotation).eulerAngles; } }

	void Begin()
	{
		started = true;
		switch (type)
		{
			case "move":
				from = local ? transform.localPosition : transform.position;
				to = Target(from, "position", false);
				if (args.ContainsKey("speed")) duration = (to - from).magnitude / Convert.ToSingle(args["speed"]);
				break;
			case "moveby": from = transform.localPosition; to = Target(from, "amount", true); break;
			case "rotate": from = Euler; to = Target(from, "rotation", false); break;
			case "rotateadd": local = true; from = Euler; to = Target(from, "amount", true); break;
			case "scale": from = transform.localScale; to = Target(from, "scale", false); break;
			case "color":
				Renderer r = GetComponentInChildren<Renderer>();
				fromColor = r ? r.material.color : new Color(1, 1, 1);
				toColor = (Color)args["color"];
				break;
			case "value": from.x = Convert.ToSingle(args["from"]); to.x = Convert.ToSingle(args["to"]); break;
			case "stab":
				AudioSource source = args.ContainsKey("audiosource") ? (AudioSource)args["audiosource"] : GetComponent<AudioSource>();
				if (source)
				{
					source.clip = (AudioClip)args["audioclip"];
					source.Play();
					duration = source.clip ? source.clip.length : 0;
				}
				break;
		}
		if (type == "rotate")
			for (int i = 0; i < 3; i++)
			{
				float d = Mathf.Repeat(Get(to, i) - Get(from, i) + 180, 360) - 180;
				to = Set(to, i, Get(from, i) + d);
			}
	}

	static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	static Vector3 Set(Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; return v; }

	float Ease(float t)
	{
		EaseType? ease = args["easetype"] is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)args["easetype"], true) : args["easetype"] as EaseType?;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case EaseType.easeInExpo: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
			default: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t); // iTween's default, easeOutExpo
		}
	}

	void Update()
	{
		float elapsed = Time.time - startedAt - delay;
		if (elapsed < 0) return;
		if (!started) Begin();
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration), e = Ease(t);
		Vector3 v = from + (to - from) * e;
		switch (type)
		{
			case "move": if (local) transform.localPosition = v; else transform.position = v; break;
			case "moveby": transform.localPosition = v; break;
			case "rotate":
			case "rotateadd": if (local) transform.localRotation = Quaternion.Euler(v); else transform.rotation = Quaternion.Euler(v); break;
			case "scale": transform.localScale = v; break;
			case "color":
				foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.material.color = Color.Lerp(fromColor, toColor, e);
				break;
			// Only value tweens call onupdate in this stub, while iTween calls it every frame for
			// any tween type.
			case "value": Callback("onupdate", v.x); break;
		}
		// A looptype argument is never read, so each tween ends after one pass, unlike iTween,
		// which can loop or ping-pong.
		if (t < 1) return;
		Destroy(this);
		Callback("oncomplete", args["oncompleteparams"]);
	}

	void Callback(string key, object value)
	{
		object callback = args[key];
		Action<object> action = callback as Action<object>;
		if (action != null) action(value);
		else if (callback is string)
		{
			GameObject target = args[key + "target"] as GameObject ?? gameObject;
			target.SendMessage((string)callback, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
