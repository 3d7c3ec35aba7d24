// Stand-in for the game engine's built-in components (UnityEngine: 2D physics, Animator, audio, Camera,
// LineRenderer, Sprite): they hold their values, and Engine.cs moves the bodies and sends the events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;
		public float gravityScale = 1f;
	}

	public class Collider2D : Behaviour
	{
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class SpringJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public float frequency = 1f;
	}

	public class Animator : Behaviour
	{
		// Created on the first set, so that clones of a prefab keep their own.
		public Dictionary<string, object> parameters;
		// Stand-ins for the clips' animation events: setting the parameter sends the message to this
		// object after that many seconds; with no parameter the clock starts when the object starts.
		public List<(string parameter, float seconds, string message)> events = new List<(string parameter, float seconds, string message)>();

		public void SetBool(string name, bool value)
		{
			Set(name, value);
		}

		public void SetInteger(string name, int value)
		{
			Set(name, value);
		}

		private void Set(string name, object value)
		{
			if (parameters == null)
				parameters = new Dictionary<string, object>();
			parameters[name] = value;
			foreach ((string parameter, float seconds, string message) e in events)
				if (e.parameter == name)
					Engine.Schedule(this, e.message, e.seconds, true);
		}

		private void Start()
		{
			foreach ((string parameter, float seconds, string message) e in events)
				if (e.parameter == null)
					Engine.Schedule(this, e.message, e.seconds, true);
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class AudioListener : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject o = GameObject.FindGameObjectWithTag("MainCamera");
				return o != null ? o.GetComponent<Camera>() : null;
			}
		}

		// One screen unit is one world unit.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class LineRenderer : Behaviour
	{
		public string sortingLayerName;
		public int sortingOrder;
		public readonly Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class Sprite : Object
	{
	}
}
