// Stand-in for the game engine's player loop, not the engine itself: the loaded scene and its build
// list, prefabs, frames and messages, coroutines, Invoke timers, mouse events and a plain 2D physics
// step, plus the engine's static services that the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<(string name, Action build)> levels = new List<(string name, Action build)>();
		public static bool quit;
		internal static int loadedLevel = -1;
		internal static double time;
		private const double Epsilon = 1e-4;
		private static int pendingLevel = -1;
		private static readonly List<Object> doomed = new List<Object>();
		private static readonly List<Timer> timers = new List<Timer>();
		private static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static GameObject pressed;
		private static bool mouseDown;
		private static bool mouseUp;

		internal class Routine
		{
			public string name;
			public IEnumerator body;
			public double due;
		}

		private class Timer
		{
			public Component target;
			public string message;
			public double due;
			public bool toObject;
		}

		// Prefabs are kept out of the scene: they get no messages and outlast level loads.
		public static GameObject Prefab(GameObject prefab)
		{
			objects.Remove(prefab);
			foreach (Transform child in prefab.transform.children)
				Prefab(child.gameObject);
			return prefab;
		}

		public static void MouseDown()
		{
			mouseDown = true;
		}

		public static void MouseUp()
		{
			mouseUp = true;
		}

		public static void Run(float seconds)
		{
			for (double end = time + seconds - Epsilon; time < end && !quit;)
				Frame();
		}

		public static void Frame()
		{
			time += Time.deltaTime;
			List<Component> live = Live<Component>();
			foreach (Component c in live)
				if (!c.awoken)
				{
					c.awoken = true;
					// Awake comes at the start of the next frame here; Unity calls it when the
					// object is created or loaded.
					Send(c, "Awake", null);
				}
			foreach (Component c in live)
				if (!c.started)
				{
					c.started = true;
					Send(c, "Start", null);
				}
			// FixedUpdate runs exactly once per frame here; Unity may run it zero or more times in
			// a frame.
			foreach (Component c in live)
				Send(c, "FixedUpdate", null);
			Physics();
			if (mouseDown)
			{
				pressed = Hit(Input.mousePosition);
				if (pressed)
					SendAll(pressed, "OnMouseDown", null);
			}
			if (mouseUp && pressed)
			{
				SendAll(pressed, "OnMouseUp", null);
				pressed = null;
			}
			mouseDown = mouseUp = false;
			foreach (Component c in live)
				Send(c, "Update", null);
			RunTimers();
			foreach (Component c in live)
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null)
					foreach (Routine r in m.routines.ToArray())
						if (r.due <= time + Epsilon && m.routines.Contains(r))
							Step(m, r);
			}
			EndFrame();
		}

		internal static void Step(MonoBehaviour m, Routine r)
		{
			if (!r.body.MoveNext())
			{
				m.routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.due = time + (wait != null ? wait.seconds : 0f);
		}

		internal static void Schedule(Component target, string message, float seconds, bool toObject)
		{
			timers.Add(new Timer { target = target, message = message, due = time + seconds, toObject = toObject });
		}

		private static void RunTimers()
		{
			List<Timer> due = timers.FindAll(t => t.due <= time + Epsilon);
			timers.RemoveAll(due.Contains);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Timer t in due)
			{
				if (t.target.destroyed)
					continue;
				if (t.toObject)
					SendAll(t.target.gameObject, t.message, null);
				else
					Send(t.target, t.message, null);
			}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (!methods.TryGetValue((type, name), out m))
				methods[(type, name)] = m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m;
		}

		// Messages reach private methods by name, with or without their one argument.
		private static void Send(Component c, string message, object arg)
		{
			MethodInfo m = Method(c.GetType(), message);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		private static void SendAll(GameObject o, string message, object arg)
		{
			foreach (Component c in o.components.ToArray())
				Send(c, message, arg);
		}

		private static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject o in objects)
				if (o.activeInHierarchy)
					foreach (Component c in o.components)
						if (c is T)
							list.Add((T)c);
			return list;
		}

		private static GameObject Hit(Vector2 point)
		{
			foreach (CircleCollider2D c in Live<CircleCollider2D>())
				if (c.enabled && (point - (Vector2)c.transform.position).magnitude <= c.radius)
					return c.gameObject;
			return null;
		}

		private static bool Dynamic(Component c)
		{
			Rigidbody2D body = c.rigidbody2D;
			return body != null && !body.isKinematic;
		}

		private static void Physics()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody2D body in Live<Rigidbody2D>())
			{
				if (body.isKinematic)
					continue;
				Vector2 acceleration = new Vector2(0f, -9.81f * body.gravityScale);
				SpringJoint2D spring = body.GetComponent<SpringJoint2D>();
				if (spring && spring.enabled && spring.connectedBody)
				{
					float w = 2f * (float)Math.PI * spring.frequency;
					acceleration = acceleration + (Vector2)(spring.connectedBody.transform.position - body.transform.position) * (w * w);
				}
				body.velocity = body.velocity + acceleration * dt;
				body.transform.position = body.transform.position + (Vector3)(body.velocity * dt);
			}
			List<CircleCollider2D> colliders = Live<CircleCollider2D>().FindAll(c => c.enabled);
			HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					CircleCollider2D a = colliders[i], b = colliders[j];
					if ((Dynamic(a) || Dynamic(b)) && ((Vector2)(a.transform.position - b.transform.position)).magnitude < a.radius + b.radius)
						now.Add((a, b));
				}
			HashSet<(CircleCollider2D, CircleCollider2D)> before = touching;
			touching = now;
			// Only entries are reported: unlike Unity, this stub sends no OnTriggerExit2D and
			// checks no trigger flag.
			foreach ((CircleCollider2D a, CircleCollider2D b) in now)
				if (!before.Contains((a, b)))
				{
					SendAll(a.gameObject, "OnTriggerEnter2D", b);
					SendAll(b.gameObject, "OnTriggerEnter2D", a);
				}
		}

		internal static void Destroy(Object obj)
		{
			doomed.Add(obj);
		}

		private static void Remove(GameObject o)
		{
			foreach (Transform child in o.transform.children)
				Remove(child.gameObject);
			o.destroyed = true;
			foreach (Component c in o.components)
				c.destroyed = true;
			objects.Remove(o);
		}

		private static void EndFrame()
		{
			foreach (Object o in doomed)
			{
				GameObject g = o as GameObject;
				if (g != null)
				{
					g.transform.parent = null;
					Remove(g);
				}
				else
				{
					o.destroyed = true;
					((Component)o).gameObject.components.Remove((Component)o);
				}
			}
			doomed.Clear();
			if (pendingLevel < 0)
				return;
			foreach (GameObject o in objects.ToArray())
				Remove(o);
			timers.Clear();
			touching.Clear();
			pressed = null;
			loadedLevel = pendingLevel;
			pendingLevel = -1;
			levels[loadedLevel].build();
		}

		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= levels.Count)
				throw new ArgumentException("No level " + index + " in the build list");
			pendingLevel = index;
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = Copy(original, map);
			foreach (Object o in map.Values)
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Object value = f.GetValue(o) as Object;
						if (value != null && map.ContainsKey(value))
							f.SetValue(o, map[value]);
					}
			clone.transform.position = position;
			return clone;
		}

		// Clones an object with its children and components; the map pairs each original with its copy.
		private static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
			g.transform.position = original.transform.position;
			g.transform.localScale = original.transform.localScale;
			map[original] = g;
			map[original.transform] = g.transform;
			foreach (Component c in original.components)
				if (!(c is Transform))
					map[c] = g.Attach(c.Copy());
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, map).transform.parent = g.transform;
			return g;
		}
	}

	public static class Application
	{
		public static int loadedLevel
		{
			get { return Engine.loadedLevel; }
		}

		public static void LoadLevel(int index)
		{
			Engine.LoadLevel(index);
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.levels.FindIndex(l => l.name == name);
			if (index < 0)
				throw new ArgumentException("No level named " + name + " in the build list");
			Engine.LoadLevel(index);
		}

		public static void Quit()
		{
			Engine.quit = true;
		}
	}

	public static class Time
	{
		public static float deltaTime
		{
			// Fixed at 0.02 seconds in this stub; in Unity it is the measured length of the last
			// frame.
			get { return 0.02f; }
		}

		public static float realtimeSinceStartup
		{
			// Simulated time here, not wall-clock time as in Unity.
			get { return (float)Engine.time; }
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		private static string file;

		// The player keeps the prefs in a file; without one they stay in memory.
		public static void Open(string path)
		{
			file = path;
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] pair = line.Split('=');
					values[pair[0]] = int.Parse(pair[1]);
				}
		}

		public static int GetInt(string key)
		{
			int value;
			return values.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
			if (file == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			// Each SetInt rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save or quitting.
			File.WriteAllLines(file, lines);
		}

		public static void DeleteAll()
		{
			// Clears only memory: unless SetInt runs again, the next start reads the old file
			// back, while in Unity the deletion is kept.
			values.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		public static int seed
		{
			set { random = new System.Random(value); }
		}

		// The upper bound is excluded.
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			// The maximum is never returned here; Unity's float Range includes it.
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
