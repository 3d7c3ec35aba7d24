// Stand-in for the game engine's object model (UnityEngine: Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour). Not the engine: just what the game's scripts call, run by Engine.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// False for null and for an object that has been destroyed.
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Rotation is ignored and only a GameObject can be cloned; Unity applies the rotation
			// and also clones components and other objects.
			return Engine.Instantiate((GameObject)original, position);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		// A new object belongs to the loaded scene.
		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal T Attach<T>(T component) where T : Component
		{
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return Attach(new T());
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
				if (c is T)
					return (T)c;
			return null;
		}

		public void SetActive(bool value)
		{
			// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's
			// scripts.
			activeSelf = value;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.Find(o => o.tag == tag && o.activeInHierarchy);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		// A shallow copy for Instantiate, which points the copy's fields at the clone's objects.
		internal virtual Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Transform : Component
	{
		private Vector3 worldPosition;
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		// World position; moving a transform carries its children along.
		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				Vector3 delta = value - worldPosition;
				worldPosition = value;
				foreach (Transform child in children)
					child.position = child.position + delta;
			}
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Engine.Routine> routines = new List<Engine.Routine>();

		public void Invoke(string methodName, float time)
		{
			Engine.Schedule(this, methodName, time, false);
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null), methodName);
		}

		public void StartCoroutine(IEnumerator routine)
		{
			StartCoroutine(routine, null);
		}

		private void StartCoroutine(IEnumerator routine, string methodName)
		{
			Engine.Routine r = new Engine.Routine { name = methodName, body = routine };
			routines.Add(r);
			Engine.Step(this, r);
		}

		public void StopCoroutine(string methodName)
		{
			routines.RemoveAll(r => r.name == methodName);
		}

		internal override Component Copy()
		{
			MonoBehaviour m = (MonoBehaviour)base.Copy();
			m.routines = new List<Engine.Routine>();
			return m;
		}
	}
}
