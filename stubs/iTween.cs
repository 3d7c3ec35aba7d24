// A small replacement for the iTween tween library: MoveTo moves an object's x and y linearly to the
// target over "time" seconds, frame by frame; a new MoveTo replaces the move under way.
using System;
using System.Collections;

public class iTween : UnityEngine.MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	private UnityEngine.Vector3 from;
	private UnityEngine.Vector3 to;
	private float duration;
	private float elapsed;
	private bool done = true;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(UnityEngine.GameObject target, Hashtable args)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = tween.to = target.transform.position;
		tween.to.x = Convert.ToSingle(Arg(args, "x") ?? tween.from.x);
		tween.to.y = Convert.ToSingle(Arg(args, "y") ?? tween.from.y);
		tween.duration = Convert.ToSingle(Arg(args, "time") ?? 1f);
		tween.elapsed = 0f;
		tween.done = false;
	}

	// Keys are read case-insensitively.
	private static object Arg(Hashtable args, string key)
	{
		foreach (DictionaryEntry e in args)
			if (string.Equals(e.Key as string, key, StringComparison.OrdinalIgnoreCase))
				return e.Value;
		return null;
	}

	private void Update()
	{
		if (done)
			return;
		elapsed += UnityEngine.Time.deltaTime;
		float k = elapsed < duration ? elapsed / duration : 1f;
		transform.position = from + (to - from) * k;
		done = k >= 1f;
	}
}
