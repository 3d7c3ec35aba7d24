// Stand-in for the game engine's UI module (UnityEngine.UI): the widgets hold what they show, and a
// button runs its listeners when clicked.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

		public Image image
		{
			get { return GetComponent<Image>(); }
		}

		public class ButtonClickedEvent
		{
			private readonly List<Action> listeners = new List<Action>();

			public void AddListener(Action call)
			{
				listeners.Add(call);
			}

			public void Invoke()
			{
				foreach (Action call in listeners.ToArray())
					call();
			}
		}
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		private float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Math.Clamp(value, 0f, 1f); }
		}
	}

	public class Scrollbar : Behaviour
	{
		private float barSize;

		public float size
		{
			get { return barSize; }
			set { barSize = Math.Clamp(value, 0f, 1f); }
		}
	}
}
