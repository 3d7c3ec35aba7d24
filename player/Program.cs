/*
 * Each command either sets input state or calls a button directly, then runs at least one frame so
 * the scripts react; wait runs frames for a span of game time instead. A level load only takes
 * effect at the end of a frame, so Frame and Started compare the level before and after and run
 * one more frame when it changed. That way the new scene's Awake and Start have run before the
 * next command or show.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: a console player that does the engine's part. It registers the build list, loads
/// level 0, and runs frames for the commands it reads, one a line, until end of input or Quit.
/// </summary>
public static class Program
{
	public static void Main()
	{
		PlayerPrefs.Open(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slingshot-prefs"));
		Scenes.Register();
		Application.LoadLevel(0);
		// Level 0 is built at the end of this frame, which counts as a level change, so a second
		// frame starts the main menu before the prompt.
		Frame();
		Console.WriteLine("commands: click NAME, key Escape, mouse X Y, down, up, wait SECONDS, show");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Command(line);
	}

	public static void Command(string line)
	{
		// Extra spaces are dropped, so a blank line gives no words and is ignored.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : "";
		float x, y;
		KeyCode key;
		if (words.Length == 0)
			return;
		switch (words[0])
		{
		case "click":
			GameObject o = GameObject.Find(arg);
			// Find sees only objects active in the hierarchy, so a Yes, No or OK button inside a
			// hidden panel reports as missing.
			if (o == null || o.GetComponent<Button>() == null)
			{
				Console.WriteLine("no button " + arg);
				return;
			}
			o.GetComponent<Button>().onClick.Invoke();
			Frame();
			break;
		case "key":
			if (!Enum.TryParse(arg, out key))
			{
				Console.WriteLine("unknown key " + arg);
				return;
			}
			// The key is held for exactly one frame, so Input.GetKey sees it only then.
			Input.held.Add(key);
			Frame();
			Input.held.Clear();
			break;
		case "mouse":
			if (words.Length < 3 || !Number(words[1], out x) || !Number(words[2], out y))
			{
				Console.WriteLine("usage: mouse X Y");
				return;
			}
			// The stub camera maps screen to world one to one, so mouse -6 -4 puts the pointer on
			// the rock's centre.
			Input.mousePosition = new Vector3(x, y, 0f);
			Frame();
			break;
		case "down":
			Engine.MouseDown();
			Frame();
			break;
		case "up":
			Engine.MouseUp();
			Frame();
			break;
		case "wait":
			if (!Number(arg, out x))
			{
				Console.WriteLine("usage: wait SECONDS");
				return;
			}
			// With 0.02 second frames, wait 1 runs 50 frames; it stops early on Quit.
			int level = Application.loadedLevel;
			Engine.Run(x);
			Started(level);
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
	}

	private static void Frame()
	{
		int level = Application.loadedLevel;
		Engine.Frame();
		Started(level);
	}

	// One more frame when another level has loaded, so that its scene has started.
	private static void Started(int level)
	{
		if (Application.loadedLevel != level)
			Engine.Frame();
	}

	private static bool Number(string text, out float value)
	{
		// Invariant culture, so 0.5 parses with a dot whatever the system locale.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	private static string Format(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}

	// The loaded level, then each active object with what it shows.
	private static void Show()
	{
		Console.WriteLine("level " + Application.loadedLevel + " " + Engine.levels[Application.loadedLevel].name);
		foreach (GameObject o in Engine.objects)
		{
			if (!o.activeInHierarchy)
				continue;
			string line = o.name + " [" + o.tag + "] (" + Format(o.transform.position.x) + ", " + Format(o.transform.position.y) + ")";
			Text text = o.GetComponent<Text>();
			if (text != null)
				line += " text=\"" + text.text + "\"";
			Image image = o.GetComponent<Image>();
			if (image != null)
				line += " sprite=" + (image.sprite != null ? image.sprite.name : "none") + " fill=" + Format(image.fillAmount) + " enabled=" + image.enabled;
			Scrollbar bar = o.GetComponent<Scrollbar>();
			if (bar != null)
				line += " size=" + Format(bar.size);
			Animator animator = o.GetComponent<Animator>();
			if (animator != null && animator.parameters != null)
				foreach (var parameter in animator.parameters)
					line += " " + parameter.Key + "=" + parameter.Value;
			AudioSource audio = o.GetComponent<AudioSource>();
			if (audio != null)
				line += " volume=" + Format(audio.volume);
			Console.WriteLine(line);
		}
	}
}
