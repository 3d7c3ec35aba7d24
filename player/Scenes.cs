/*
 * Register fills the engine's build list, and the order of its Adds fixes each level's index: 0
 * MainMenu, 1 to 3 Slingshot1 to 3, 4 to 6 Advanced1 to 3, 7 Ghost, 8 GameOver, 9 MainMenu2. Each
 * builder runs from Engine.EndFrame once the old scene is cleared, and every object it makes
 * through Make joins the new scene. Bat and Route build the templates that spawners clone, and
 * these are taken out of the scene with Engine.Prefab. Round holds what every playing level
 * shares, Slingshot adds the rock and bats, and Advanced adds an enemy route on top of Slingshot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code from the project's own classes with their public fields set as
/// the scenes set them. Art and sounds are blank placeholders that carry only a name.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Clearing first means a second call rebuilds the list instead of appending ten more
		// entries.
		Engine.levels.Clear();
		Engine.levels.Add(("MainMenu", MainMenu));
		for (int i = 1; i <= 3; i++)
		{
			// Each lambda needs its own copy: otherwise all of them share the one loop variable,
			// which ends at 4, and every entry would build with n = 4.
			int n = i;
			Engine.levels.Add(("Slingshot" + n, () => Slingshot(n)));
		}
		for (int i = 1; i <= 3; i++)
		{
			int n = i;
			Engine.levels.Add(("Advanced" + n, () => Advanced(n)));
		}
		Engine.levels.Add(("Ghost", Ghost));
		Engine.levels.Add(("GameOver", GameOver));
		Engine.levels.Add(("MainMenu2", MainMenu2));
	}

	private static GameObject Make(string name, float x = 0f, float y = 0f, GameObject parent = null)
	{
		GameObject o = new GameObject(name);
		// Coordinates are world positions; setting the parent afterwards leaves them as they are,
		// because the stub's parent setter does not move the object.
		o.transform.position = new Vector3(x, y, 0f);
		if (parent != null)
			o.transform.parent = parent.transform;
		return o;
	}

	private static Button NewButton(string name, GameObject parent = null)
	{
		GameObject o = Make(name, 0f, 0f, parent);
		o.AddComponent<Image>();
		return o.AddComponent<Button>();
	}

	private static Text NewText(string name, string text = "", GameObject parent = null)
	{
		Text t = Make(name, 0f, 0f, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	private static Image NewImage(string name)
	{
		return Make(name).AddComponent<Image>();
	}

	private static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	private static void AddCamera()
	{
		GameObject cam = Make("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<StopSounds>();
		cam.AddComponent<AdCaller>();
	}

	private static void MainMenu()
	{
		AddCamera();
		ButtonManager m = Make("ButtonManager").AddComponent<ButtonManager>();
		m.play = NewButton("Play");
		m.sound = NewButton("Sound");
		m.withSound = new Sprite { name = "withSound" };
		m.noSound = new Sprite { name = "noSound" };
		m.panel = Make("QuitPanel");
		NewText("QuitText", "Do you really want to quit?", m.panel);
		m.yes = NewButton("Yes", m.panel);
		m.no = NewButton("No", m.panel);
		m.hs1 = NewText("HighScore1");
		m.hs2 = NewText("HighScore2");
		m.hs3 = NewText("HighScore3");

		// The star template leaves the scene before its components are added; they still attach,
		// since only the GameObject is taken off the object list.
		GameObject star = Engine.Prefab(Make("Star"));
		star.AddComponent<Star>();
		// With no parameter the event clock starts when a clone starts, so each spawned star gets
		// Remove 1.5 seconds later.
		star.AddComponent<Animator>().events.Add((null, 1.5f, "Remove"));
		ShiningStars stars = Make("ShiningStars", -8f, 15f).AddComponent<ShiningStars>();
		stars.prefab = star;
		stars.minSpawnTime = 0.5f;
		stars.maxSpawnTime = 1.5f;

		PlanetSpawner planets = Make("PlanetSpawner").AddComponent<PlanetSpawner>();
		// Route returns the mover, and its parent, which holds the waypoints, is the template.
		// Planet1 starts at (14, 12), goes to (5, 12) with s1 = 4 and wfs1 = 4, then to (-18, 14).
		planets.prefs = new[]
		{
			Route<ObjectMoving>("Planet1", "Untagged", 14f, 12f, 5f, 12f, 4f, 4f, -18f, 14f, 4f, 4f).transform.parent.gameObject,
			Route<ObjectMoving>("Planet2", "Untagged", -18f, 4f, -4f, 6f, 4f, 4f, 14f, 8f, 4f, 4f).transform.parent.gameObject,
		};
		planets.minSpawnTime = 1f;
		planets.maxSpawnTime = 3f;
	}

	private static void MainMenu2()
	{
		AddCamera();
		ButtonManager2 m = Make("ButtonManager2").AddComponent<ButtonManager2>();
		m.scoreToAdvanced = 5;
		m.scoreToGhost = 5;
		m.scoreToMonster = 5;
		m.slingshot = NewButton("Slingshot");
		m.advanced = NewButton("Advanced");
		m.ghost = NewButton("Ghost");
		m.monster = NewButton("Monster");
		m.slingP = NewText("SlingshotPercent");
		m.advancedP = NewText("AdvancedPercent");
		m.ghostP = NewText("GhostPercent");
		m.slingIMG = NewImage("SlingshotFill");
		m.advancedIMG = NewImage("AdvancedFill");
		m.ghostIMG = NewImage("GhostFill");
		m.lockAdvanced = NewImage("AdvancedLock");
		m.lockGhost = NewImage("GhostLock");
		m.lockMonster = NewImage("MonsterLock");
		m.panel = Make("MessagePanel");
		m.panelText = NewText("MessageText", "", m.panel);
		m.panelButton = NewButton("OK", m.panel);
	}

	private static void GameOver()
	{
		AddCamera();
		ButtonManagerGO m = Make("ButtonManagerGO").AddComponent<ButtonManagerGO>();
		m.rePlay = NewButton("Replay");
		m.menu = NewButton("Menu");
		m.tscore = NewText("ScoreText");
		m.thighscore = NewText("HighscoreText");
		m.coins = NewText("CoinsText", "Coins: 0");
		m.describer = NewText("ModeText");
		Make("Ads").AddComponent<Interstitial>();
	}

	// Camera, the LevelManager with the timer, the HUD and the exit panel, and the pigeons.
	private static void Round(float pigeonSpeed)
	{
		AddCamera();
		GameObject lm = Make("LevelManager");
		lm.tag = "LevelManager";
		Meter2 meter = lm.AddComponent<Meter2>();
		meter.TimeBar = Make("TimeBar", 0f, 20f).AddComponent<Scrollbar>();
		ScoreGUI gui = lm.AddComponent<ScoreGUI>();
		gui.meter = meter;
		gui.timer = NewText("Timer");
		gui.score = NewText("Score");
		InGameExit exit = lm.AddComponent<InGameExit>();
		exit.panel = Make("ExitPanel");
		NewText("ExitText", "Leave this round?", exit.panel);
		exit.yes = NewButton("Yes", exit.panel);
		exit.no = NewButton("No", exit.panel);

		Spawner2 pigeons = Make("PigeonSpawner").AddComponent<Spawner2>();
		pigeons.posR = Make("PosR", 12f, 6f).transform;
		pigeons.posL = Make("PosL", -14f, 6f).transform;
		pigeons.prefabL = Bat("PigeonL", "Pigeon", pigeonSpeed);
		pigeons.prefabR = Bat("PigeonR", "Pigeon", -pigeonSpeed);
		pigeons.minSpawnTime = 8f;
		pigeons.maxSpawnTime = 15f;
	}

	// The rock at rest, held by a spring to a kinematic anchor at its rest point.
	private static GameObject Rock()
	{
		GameObject anchor = Make("Anchor", -6f, -4f);
		anchor.AddComponent<Rigidbody2D>().isKinematic = true;
		GameObject rock = Make("Rock", -6f, -4f);
		rock.tag = "Rock";
		rock.AddComponent<Rigidbody2D>().isKinematic = true;
		rock.AddComponent<CircleCollider2D>().radius = 2f;
		SpringJoint2D spring = rock.AddComponent<SpringJoint2D>();
		spring.connectedBody = anchor.GetComponent<Rigidbody2D>();
		spring.frequency = 2f;
		rock.AddComponent<Animator>();
		return rock;
	}

	// A hit sets the parameter; its clip ends in Kill.
	private static void Hittable(GameObject o, string hitParameter, float radius, bool body)
	{
		if (body)
			o.AddComponent<Rigidbody2D>().isKinematic = true;
		o.AddComponent<CircleCollider2D>().radius = radius;
		// Setting hitParameter schedules Kill to every component of the object 0.5 seconds later.
		o.AddComponent<Animator>().events.Add((hitParameter, 0.5f, "Kill"));
	}

	private static GameObject Bat(string name, string tag, float speed)
	{
		GameObject bat = Engine.Prefab(Make(name, 12f, 6f));
		bat.tag = tag;
		MovingBat m = bat.AddComponent<MovingBat>();
		m.horizontalSpeed = speed;
		m.verticalSpeed = 2f;
		m.amplitude = 1.5f;
		m.shotAudio = Clip(name + "Hit");
		Hittable(bat, "AnimState", 1f, true);
		return bat;
	}

	// A route prefab: a parent holding the waypoints and the mover, whose wpN, sN and wfsN fields are
	// set as a scene sets them. Legs are (x, y, s, wfs) in turn. Returns the mover.
	private static GameObject Route<T>(string name, string tag, float x, float y, params float[] legs) where T : MonoBehaviour, new()
	{
		GameObject parent = Make(name + "Route");
		GameObject mover = Make(name, x, y, parent);
		mover.tag = tag;
		T script = mover.AddComponent<T>();
		for (int i = 0; i < legs.Length / 4; i++)
		{
			string n = (i + 1).ToString();
			typeof(T).GetField("wp" + n).SetValue(script, Make("wp" + n, legs[4 * i], legs[4 * i + 1], parent).transform);
			typeof(T).GetField("s" + n).SetValue(script, legs[4 * i + 2]);
			typeof(T).GetField("wfs" + n).SetValue(script, legs[4 * i + 3]);
		}
		// Called last, so the mover and each waypoint, all children by then, leave the scene with
		// the parent.
		Engine.Prefab(parent);
		return mover;
	}

	private static void Slingshot(int n)
	{
		// Higher n is faster: n = 1 gives pigeons 0.07 and bats 0.05 and 0.07; n = 3 gives 0.09,
		// 0.07 and 0.09, with the bats' maximum spawn time 1.5 seconds instead of 2.5.
		Round(0.06f + 0.01f * n);
		GameObject rock = Rock();
		rock.AddComponent<StoneDragging>().shootSound = Clip("shoot");

		GameObject patch = Make("Patch", -6f, -4f);
		patch.AddComponent<Rigidbody2D>().isKinematic = true;
		// The disabled collider keeps the patch out of mouse hits and overlap checks.
		patch.AddComponent<CircleCollider2D>().enabled = false;
		// The patch springs to the rock's own anchor.
		patch.AddComponent<SpringJoint2D>().connectedBody = rock.GetComponent<SpringJoint2D>().connectedBody;
		StonePatch p = patch.AddComponent<StonePatch>();
		p.stoneLineLeft = Make("BandLeft", -7f, -3f).AddComponent<LineRenderer>();
		p.stoneLineRight = Make("BandRight", -5f, -3f).AddComponent<LineRenderer>();

		SpawnerClassic bats = Make("BatSpawner").AddComponent<SpawnerClassic>();
		bats.prefs = new[] { Bat("Bat", "Bat", 0.04f + 0.01f * n), Bat("FastBat", "Bat", 0.06f + 0.01f * n) };
		bats.minSpawnTime = 1f;
		bats.maxSpawnTime = 3f - 0.5f * n;
	}

	private static void Advanced(int n)
	{
		Slingshot(n);
		GameObject enemy = Route<Movetry>("Enemy", "Bat", 12f, 10f, 2f, 12f, 3f, 3f, -12f, 8f, 3f, 3f, -18f, 14f, 3f, 3f);
		enemy.GetComponent<Movetry>().shotAudio = Clip("enemyHit");
		Hittable(enemy, "AnimState", 1f, true);
		SpawnerClassic enemies = Make("EnemySpawner").AddComponent<SpawnerClassic>();
		enemies.prefs = new[] { enemy.transform.parent.gameObject };
		enemies.minSpawnTime = 3f;
		// For Advanced3 this is 3, the same as the minimum.
		enemies.maxSpawnTime = 6f - n;
	}

	private static void Ghost()
	{
		Round(0.08f);
		Rock().AddComponent<StoneDraggingGhost>().shootSound = Clip("shoot");
		GameObject ghost = Route<GhostMoving>("Ghost", "Ghost", -14f, 12f, -2f, 8f, 2f, 2f, 8f, 12f, 2f, 2f, -6f, 15f, 2f, 2f);
		GhostMoving g = ghost.GetComponent<GhostMoving>();
		g.loop = true;
		g.ghostHit = Clip("ghostHit");
		// The ghost gets no body and reacts to the Shot parameter, not AnimState.
		Hittable(ghost, "Shot", 1f, false);
		SpawnerClassic ghosts = Make("GhostSpawner").AddComponent<SpawnerClassic>();
		ghosts.prefs = new[] { ghost.transform.parent.gameObject };
		ghosts.minSpawnTime = 1.5f;
		ghosts.maxSpawnTime = 3f;
	}
}
