// Stand-in for the iTween tweening library: MoveTo, MoveBy, RotateTo, ScaleTo, ValueTo (colours),
// Stop and StopByName, with time, delay, x/y/z, islocal, ignoretimescale, name, from/to, onupdate,
// oncomplete and oncompletetarget; keys in any case. Every tween eases linearly. A new tween of the
// same kind on the same object replaces the old one. The host advances the tweens each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps every running tween in one static list that UpdateAll steps through, unlike iTween, which
/// adds an iTween component to the target; oncompleteparams and easetype are ignored, and onupdate
/// is sent only for ValueTo, whereas iTween also sends it during move, rotate and scale tweens.
/// </summary>
public class iTween
{
	internal static List<iTween> tweens = new List<iTween>();

	GameObject target;
	string kind;
	Dictionary<string, object> args;
	float elapsed;
	bool started;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Add(target, "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Add(target, "move", args).args["by"] = true; }
	public static void RotateTo(GameObject target, Hashtable args) { Add(target, "rotate", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Add(target, "scale", args); }
	public static void ValueTo(GameObject target, Hashtable args) { Add(target, "value", args); }

	public static void Stop(GameObject target)
	{
		tweens.RemoveAll(t => t.target == target);
	}

	public static void StopByName(string name)
	{
		tweens.RemoveAll(t => name.Equals(t.Get<string>("name", null)));
	}

	static iTween Add(GameObject target, string kind, Hashtable args)
	{
		tweens.RemoveAll(t => t.target == target && t.kind == kind);
		iTween tween = new iTween { target = target, kind = kind, args = args.Cast<DictionaryEntry>()
			.ToDictionary(e => e.Key.ToString().ToLower(), e => e.Value) };
		tweens.Add(tween);
		return tween;
	}

	T Get<T>(string key, T defaultValue)
	{
		object value;
		if (!args.TryGetValue(key, out value))
			return defaultValue;
		return typeof(T) == typeof(float) ? (T)(object)Convert.ToSingle(value) : (T)value;
	}

	Vector3 Target(Vector3 start)
	{
		if (args.ContainsKey("by"))
			return start + new Vector3(Get("x", 0f), Get("y", 0f), Get("z", 0f));
		return new Vector3(Get("x", start.x), Get("y", start.y), Get("z", start.z));
	}

	Vector3 value
	{
		get
		{
			Transform t = target.transform;
			return kind == "rotate" ? t.eulerAngles : kind == "scale" ? t.localScale : Get("islocal", false) ? t.localPosition : t.position;
		}
		set
		{
			Transform t = target.transform;
			if (kind == "rotate") t.eulerAngles = value;
			else if (kind == "scale") t.localScale = value;
			else if (Get("islocal", false)) t.localPosition = value;
			else t.position = value;
		}
	}

	/// <summary>Advances every tween by the frame's time, or by the real step where ignoretimescale is set.</summary>
	internal static void UpdateAll(float realStep)
	{
		foreach (iTween tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween))
				continue;
			if (!GameObject.scene.Contains(tween.target))
			{
				tweens.Remove(tween);
				continue;
			}
			tween.elapsed += tween.Get("ignoretimescale", false) ? realStep : Time.deltaTime;
			float t = tween.elapsed - tween.Get("delay", 0f);
			if (t < 0)
				continue;
			if (!tween.started && tween.kind != "value")
			{
				tween.from = tween.value;
				tween.to = tween.Target(tween.from);
			}
			tween.started = true;
			float time = tween.Get("time", 1f);
			float progress = time <= 0 ? 1 : Math.Min(1, t / time);
			if (tween.kind == "value")
				tween.target.SendMessage(tween.Get<string>("onupdate", null),
					Color.Lerp(tween.Get("from", new Color()), tween.Get("to", new Color()), progress));
			else
				tween.value = tween.from + (tween.to - tween.from) * progress;
			if (progress >= 1)
			{
				tweens.Remove(tween);
				if (tween.args.ContainsKey("oncomplete"))
					tween.Get("oncompletetarget", tween.target).SendMessage(tween.Get<string>("oncomplete", null));
			}
		}
	}
}
