/*
 * Drives each scene through the commands a user would type, a frame at a time, and checks the
 * text, images, saved preferences and loaded level index that result. The constructor resets the
 * shared preferences, random seed, quit flag and banner state, then captures console output so
 * that sound and advert messages can be searched. Shoot, Spawned and Jump work together: the rock
 * is held at full pull until a target enters the window its flight crosses, and the frame where
 * the time left jumps marks the hit or miss.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job is driven through the player's own scenes with the commands a user types.
/// </summary>
public class GameTests : IDisposable
{
	private readonly StringWriter output = new StringWriter();
	private readonly TextWriter console = Console.Out;

	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		// A fixed seed makes spawn order and level picks repeat from run to run.
		UnityEngine.Random.seed = 7;
		Engine.quit = false;
		// The banner test expects it hidden in menus, so each test starts from that state.
		AdvertisementScript.instance.hidden = true;
		Scenes.Register();
		// Captured so tests can search for "sound: shoot", "Hit" and "interstitial"; Dispose
		// restores the real writer.
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	private static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Command(command);
	}

	private static void Load(string level)
	{
		Application.LoadLevel(level);
		// Tests look objects up right after Load, so two frames run first instead of inspecting
		// the level as LoadLevel leaves it.
		Engine.Frame();
		Engine.Frame();
	}

	private static T Find<T>(string name) where T : Component
	{
		// Throws a NullReferenceException when no object has that name, so a missing widget fails
		// the test at this point.
		return GameObject.Find(name).GetComponent<T>();
	}

	private static string TextOf(string name)
	{
		return Find<Text>(name).text;
	}

	private static Meter2 Meter()
	{
		return Find<Meter2>("LevelManager");
	}

	// Runs frames until an object of that tag or name is in the scene within x minX..maxX.
	private static GameObject Spawned(string key, float minX = -99f, float maxX = 99f)
	{
		// The cap makes a target that never comes fail the test with an exception rather than loop
		// forever.
		for (int i = 0; i < 3000; i++)
		{
			GameObject o = Engine.objects.Find(g => (g.tag == key || g.name == key) && g.transform.position.x > minX && g.transform.position.x < maxX);
			if (o != null)
				return o;
			Engine.Frame();
		}
		throw new Exception("no " + key + " came");
	}

	// Pulls the rock 3 units straight down and lets go once a target is in the window that its
	// flight up through x = -6 meets; returns that target.
	private static GameObject Shoot(string key, float minX, float maxX)
	{
		// From y = -4 down to -7: three units, which is as far as the rock goes (a drag to -10
		// still leaves it at -7). The button stays down until the target is found.
		Do("mouse -6 -4", "down", "mouse -6 -7");
		GameObject target = Spawned(key, minX, maxX);
		Do("up");
		return target;
	}

	// Runs frames until the time left jumps by more than a second (a hit or a miss); returns the
	// time left just before that frame.
	private static float Jump(Meter2 meter)
	{
		for (int i = 0; i < 200; i++)
		{
			float before = meter.time;
			Engine.Frame();
			// A normal frame drains only 0.02, so anything over one second is a hit (+1.2), a miss
			// (-5) or a pigeon reset.
			if (Math.Abs(meter.time - before) > 1f)
				return before;
		}
		throw new Exception("the time did not jump");
	}

	[Fact]
	public void MainMenuShowsHighScoresTogglesSoundAndAsksBeforeQuitting()
	{
		PlayerPrefs.SetInt("HighScore1", 7);
		PlayerPrefs.SetInt("HighScore2", 3);
		PlayerPrefs.SetInt("HighScore3", 2);
		Load("MainMenu");
		Assert.Equal("Slingshot: 7", TextOf("HighScore1"));
		Assert.Equal("Advanced: 3", TextOf("HighScore2"));
		Assert.Equal("Ghost: 2", TextOf("HighScore3"));
		// The "Sound" preference is 1 when muted and 0 when sound is on, matching the sprite names
		// checked here.
		Assert.Equal("withSound", Find<Image>("Sound").sprite.name);
		Do("click Sound");
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("noSound", Find<Image>("Sound").sprite.name);
		Do("click Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.Equal("withSound", Find<Image>("Sound").sprite.name);

		Assert.Null(GameObject.Find("QuitPanel"));
		Do("key Escape");
		Assert.NotNull(GameObject.Find("QuitPanel"));
		Do("click No");
		Assert.Null(GameObject.Find("QuitPanel"));
		Do("key Escape", "click Yes");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ModeMenuShowsProgressAndKeepsLockedModesShut()
	{
		PlayerPrefs.SetInt("HighScore1", 3);
		PlayerPrefs.SetInt("LastSling", 2);
		Load("MainMenu2");
		// 3 out of the 5 needed is 60%; the fill is 3 / (5 / 0.97) + 0.03 = 0.582 + 0.03 = 0.612.
		Assert.Equal("60%", TextOf("SlingshotPercent"));
		Assert.Equal("0%", TextOf("AdvancedPercent"));
		Assert.Equal(3 / (5 / 0.97f) + 0.03f, Find<Image>("SlingshotFill").fillAmount, 4);
		Assert.True(Find<Image>("AdvancedLock").enabled);
		// Each locked mode names the mode whose high score of 5 opens it; the menu, level 9, stays
		// loaded.
		foreach (string[] mode in new[] { new[] { "Advanced", "Slingshot" }, new[] { "Ghost", "Advanced" }, new[] { "Monster", "Ghost" } })
		{
			Do("click " + mode[0]);
			Assert.Equal("You must achieve a Highscore of 5 in " + mode[1] + " mode to play in " + mode[0] + " mode!", TextOf("MessageText"));
			Assert.Equal(9, Application.loadedLevel);
			Do("click OK");
			Assert.Null(GameObject.Find("MessagePanel"));
		}
		Do("click Slingshot");
		// LastSling was 2, and the pick is 1 or 3, so it never repeats the stored level; the new
		// pick is then stored.
		Assert.Contains(Application.loadedLevel, new[] { 1, 3 });
		Assert.Equal(Application.loadedLevel, PlayerPrefs.GetInt("LastSling"));
		Assert.Equal(1, PlayerPrefs.GetInt("Stage"));
	}

	[Fact]
	public void ModeMenuOpensUnlockedModesAndGoesBackOnEscape()
	{
		PlayerPrefs.SetInt("HighScore1", 5);
		PlayerPrefs.SetInt("HighScore2", 9);
		PlayerPrefs.SetInt("LastAdvanced", 5);
		Load("MainMenu2");
		Assert.False(Find<Image>("AdvancedLock").enabled);
		// A high score of 9 is over the 5 needed, yet the text and fill stop at 100% and 1.
		Assert.Equal("100%", TextOf("AdvancedPercent"));
		Assert.Equal(1f, Find<Image>("AdvancedFill").fillAmount);
		Do("click Advanced");
		// LastAdvanced was 5, so only 4 or 6 may come.
		Assert.Contains(Application.loadedLevel, new[] { 4, 6 });
		Assert.Equal(2, PlayerPrefs.GetInt("Stage"));
		Load("MainMenu2");
		Do("click Ghost");
		Assert.Equal("Ghost", Engine.levels[Application.loadedLevel].name);
		Assert.Equal(3, PlayerPrefs.GetInt("Stage"));
		Load("MainMenu2");
		Do("key Escape");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void RoundDrainsTimeBlinksAndSavesTheScoreAtTheEnd()
	{
		PlayerPrefs.SetInt("Stage", 1);
		PlayerPrefs.SetInt("HighScore1", 2);
		Load("Slingshot1");
		Meter2 meter = Meter();
		Do("wait 10");
		// Expects 35 seconds left after a ten-second wait.
		Assert.Equal(35f, meter.time, 1);
		Assert.Equal("Time remaining: " + (int)meter.time, TextOf("Timer"));
		Assert.Equal("Score = 0", TextOf("Score"));
		meter.score = 3;
		// 15.5 minus 0.5 leaves 15.0, where the timer text is blank; after another 0.1 it is 14.9
		// and shows the truncated 14.
		meter.time = 15.5f;
		Do("wait 0.5");
		Assert.Equal("", TextOf("Timer"));
		Do("wait 0.1");
		Assert.Equal("Time remaining: 14", TextOf("Timer"));
		Assert.Equal("Score = 3", TextOf("Score"));
		// Time runs out, and score 3 beats the saved 2, so both Score and HighScore1 become 3.
		Do("wait 15");
		Assert.Equal("GameOver", Engine.levels[Application.loadedLevel].name);
		Assert.Equal(3, PlayerPrefs.GetInt("Score"));
		Assert.Equal(3, PlayerPrefs.GetInt("HighScore1"));
	}

	[Theory]
	[InlineData(2, 10)]
	[InlineData(4, 0)]
	public void RoundEndKeepsAHigherHighScoreAndSavesNothingForOtherStages(int stage, int highScore)
	{
		PlayerPrefs.SetInt("Stage", stage);
		PlayerPrefs.SetInt("HighScore2", highScore);
		Load("Advanced1");
		Meter().score = 6;
		// 1.01 seconds runs out within the 0.1-second wait, and level 8 is loaded.
		Meter().time = 1.01f;
		Do("wait 0.1");
		Assert.Equal(8, Application.loadedLevel);
		// For stage 2 a score of 6 does not replace the higher 10; for stage 4 nothing is saved,
		// so the keys keep 0 and their set value.
		Assert.Equal(highScore, PlayerPrefs.GetInt("HighScore2"));
		Assert.Equal(stage == 2 ? 6 : 0, PlayerPrefs.GetInt("Score"));
	}

	[Fact]
	public void SlingshotHoldsTheDragFiresAStrongPullAndScoresABatHit()
	{
		Load("Slingshot1");
		Meter2 meter = Meter();
		GameObject rock = GameObject.Find("Rock");
		// The drag goes to y = -10, but the rock and patch stop three units below -4.
		Do("mouse -6 -4", "down", "mouse -6 -10");
		Assert.Equal(-7f, rock.transform.position.y, 3);
		Assert.Equal(-7f, GameObject.Find("Patch").transform.position.y, 3);
		Vector3 band = Find<LineRenderer>("BandRight").positions[1] - new Vector3(-5f, -3f, 0f);
		// (-6, -7) lies sqrt(1 + 16) = sqrt(17) from (-5, -3); the expected band length is that
		// plus 0.5, about 4.623.
		Assert.Equal((float)Math.Sqrt(17) + 0.5f, band.magnitude, 3);

		Do("mouse -6 -7");
		GameObject bat = Spawned("Bat", -5.5f, -4.5f);
		Do("up");
		float before = Jump(meter);
		Assert.Equal(1, meter.score);
		// The frame's 0.02 drain plus 1.2 for the bat.
		Assert.Equal(before - 0.02f + 1.2f, meter.time, 3);
		Assert.Equal(-4f, rock.transform.position.y);
		// After the hit the rock is back at -4 and kinematic again.
		Assert.True(rock.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal(1, bat.GetComponent<Animator>().parameters["AnimState"]);
		float y = bat.transform.position.y;
		Do("wait 0.3");
		Assert.True(bat.transform.position.y < y - 0.1f);
		Do("wait 0.3");
		// A destroyed object compares false, so this shows the bat was removed within 0.6 seconds.
		Assert.False(bat);
	}

	[Fact]
	public void WeakPullSnapsBackAndAMissCostsFiveSecondsNeverBelowZero()
	{
		Load("Slingshot1");
		Meter2 meter = Meter();
		GameObject rock = GameObject.Find("Rock");
		// A one-unit pull is too weak: the rock returns to -4, no shot sound is written and little
		// time passes.
		Do("mouse -6 -4", "down", "mouse -6 -5", "up", "wait 0.5");
		Assert.Equal(-4f, rock.transform.position.y);
		Assert.True(meter.time > 44f);
		Assert.DoesNotContain("sound: shoot", output.ToString());

		Do("down", "mouse -6 -7", "up");
		float before = Jump(meter);
		Assert.Equal(before - 5f - 0.02f, meter.time, 3);
		Assert.Equal(-4f, rock.transform.position.y);

		meter.time = 3.2f;
		Do("mouse -6 -4", "down", "mouse -6 -7", "up");
		Jump(meter);
		// 3.2 minus 5 would be negative; the time stops at 0 and the round ends on the next frame.
		Assert.Equal(0f, meter.time);
		Do("wait 0.1");
		Assert.Equal("GameOver", Engine.levels[Application.loadedLevel].name);
	}

	[Fact]
	public void PigeonHitLeavesOneAndAQuarterSeconds()
	{
		Load("Slingshot1");
		// With no bats, only a pigeon can enter the window.
		UnityEngine.Object.Destroy(GameObject.Find("BatSpawner"));
		Meter2 meter = Meter();
		meter.time = 100f;
		GameObject pigeon = Shoot("PigeonR", -7.5f, -6.5f);
		Jump(meter);
		// The hit sets the time to 1.25, less the frame's 0.02, regardless of the 100 it held.
		Assert.Equal(1.25f - 0.02f, meter.time, 3);
		Assert.Equal(0, meter.score);
		Assert.Equal(true, pigeon.GetComponent<Animator>().parameters["PigeonHit"]);
	}

	[Fact]
	public void GhostHitScoresAndTheGhostPlaysShotAndIsRemoved()
	{
		Load("Ghost");
		Meter2 meter = Meter();
		GameObject ghost = Shoot("Ghost", -9f, -8f);
		// Captured before the hit because the parent, not only the ghost, is expected to go.
		GameObject route = ghost.transform.parent.gameObject;
		float before = Jump(meter);
		Assert.Equal(1, meter.score);
		Assert.Equal(before - 0.02f + 1.2f, meter.time, 3);
		Assert.Equal(true, ghost.GetComponent<Animator>().parameters["Shot"]);
		Do("wait 0.6");
		Assert.False(route);
	}

	[Fact]
	public void UnhitGhostRunsItsRouteTwiceThenItsParentIsRemoved()
	{
		Load("Ghost");
		GameObject route = Spawned("GhostRoute");
		// Still present at 6.5 seconds and gone by 12.5, which the test name gives as two runs of
		// its route.
		Do("wait 6.5");
		Assert.True(route);
		Do("wait 6");
		Assert.False(route);
	}

	[Fact]
	public void BatsFlyOnTheirWaveAndAreRemovedOffScreen()
	{
		Load("Slingshot1");
		GameObject bat = Spawned("Bat");
		float top = -99f, bottom = 99f, x = 0f;
		for (int i = 0; i < 1000 && bat; i++)
		{
			Engine.Frame();
			top = Math.Max(top, bat.transform.position.y);
			bottom = Math.Min(bottom, bat.transform.position.y);
			x = bat.transform.position.x;
		}
		Assert.False(bat);
		Assert.True(x <= -15f);
		// The height range of the wave must be between 2.5 and 3.01 units, and removal happens
		// only once x reaches -15 or less.
		Assert.InRange(top - bottom, 2.5f, 3.01f);
	}

	[Fact]
	public void HitWaypointEnemyFallsAndIsRemovedByKillAndAnEndedRouteRemovesItsParent()
	{
		Load("Advanced1");
		UnityEngine.Object.Destroy(GameObject.Find("BatSpawner"));
		Meter2 meter = Meter();
		GameObject enemy = Shoot("Enemy", -4.5f, -3.5f);
		GameObject route = enemy.transform.parent.gameObject;
		Jump(meter);
		Assert.Equal(1, meter.score);
		Assert.Equal(1, enemy.GetComponent<Animator>().parameters["AnimState"]);
		// A hit enemy stops being kinematic, so it falls.
		Assert.False(enemy.GetComponent<Rigidbody2D>().isKinematic);
		Do("wait 0.6");
		Assert.False(route);

		Load("Advanced1");
		route = Spawned("EnemyRoute");
		// Its route object lasts past 8.5 seconds and is gone by 9.5.
		Do("wait 8.5");
		Assert.True(route);
		Do("wait 1");
		Assert.False(route);
	}

	[Fact]
	public void SpawnersKeepSpawningStarsRemoveThemselvesAndPlanetsNeverRepeat()
	{
		Load("MainMenu");
		HashSet<GameObject> seen = new HashSet<GameObject>();
		List<string> planets = new List<string>();
		int stars = 0;
		for (int i = 0; i < 1000; i++)
		{
			Engine.Frame();
			foreach (GameObject o in Engine.objects)
				if (seen.Add(o))
				{
					// Each object counts once, on the frame it first appears.
					stars += o.name == "Star" ? 1 : 0;
					if (o.name.EndsWith("Route"))
						planets.Add(o.name);
				}
		}
		Assert.True(stars >= 10);
		// At least ten stars appear over the run but only one to three exist at the end, so stars
		// remove themselves.
		Assert.InRange(Engine.objects.FindAll(o => o.name == "Star").Count, 1, 3);
		Assert.True(planets.Count >= 5);
		for (int i = 1; i < planets.Count; i++)
			Assert.NotEqual(planets[i - 1], planets[i]);

		Load("Slingshot1");
		// Objects already in the new scene are marked seen, so only later spawns are counted.
		seen.UnionWith(Engine.objects);
		Dictionary<string, float> first = new Dictionary<string, float>();
		int bats = 0;
		for (int i = 0; i < 10000 && (bats < 15 || first.Count < 4); i++)
		{
			// Resetting the time every frame keeps the round from ending during the long run.
			Meter().time = 45f;
			Engine.Frame();
			foreach (GameObject o in Engine.objects)
				if (seen.Add(o))
				{
					bats += o.tag == "Bat" ? 1 : 0;
					// Each newly seen name records its spawn x; the loop ends after 15 bats and
					// four distinct names.
					first[o.name] = o.transform.position.x;
				}
		}
		Assert.True(bats >= 15);
		// Pigeons always start at fixed x positions, 12 for PigeonL and -14 for PigeonR.
		Assert.Equal(12f, first["PigeonL"]);
		Assert.Equal(-14f, first["PigeonR"]);
	}

	[Theory]
	[InlineData(1, "Slingshot", "HighScore1", "LastSling", new[] { 1, 2 })]
	[InlineData(2, "Advanced", "HighScore2", "LastAdvanced", new[] { 4, 6 })]
	[InlineData(3, "Ghost", "HighScore3", "", new[] { 7 })]
	public void GameOverShowsTheRoundAndReplaysTheSameMode(int stage, string mode, string highScore, string last, int[] replays)
	{
		PlayerPrefs.SetInt("Stage", stage);
		PlayerPrefs.SetInt("Score", 4);
		PlayerPrefs.SetInt(highScore, 9);
		// The stored last levels (3 and 5) should be excluded from the replay choices.
		PlayerPrefs.SetInt("LastSling", 3);
		PlayerPrefs.SetInt("LastAdvanced", 5);
		Load("GameOver");
		Assert.Equal("Score: 4", TextOf("ScoreText"));
		Assert.Equal("Highscore: 9", TextOf("HighscoreText"));
		Assert.Equal(mode, TextOf("ModeText"));
		Do("click Replay");
		Assert.Contains(Application.loadedLevel, replays);
		// Ghost has only level 7 and no last-level key to check.
		if (last != "")
			Assert.Equal(Application.loadedLevel, PlayerPrefs.GetInt(last));
		Load("GameOver");
		Do("click Menu");
		Assert.Equal(0, Application.loadedLevel);
		Load("GameOver");
		Do("key Escape");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void EscapeAndYesLeaveTheRoundAndClearTheScore()
	{
		PlayerPrefs.SetInt("HighScore1", 8);
		Load("Slingshot2");
		// Set after the load so the exit path, not the scene setup, must clear it.
		PlayerPrefs.SetInt("Score", 5);
		Assert.Null(GameObject.Find("ExitPanel"));
		Do("key Escape");
		Assert.NotNull(GameObject.Find("ExitPanel"));
		Do("click No");
		Assert.Null(GameObject.Find("ExitPanel"));
		Assert.Equal(2, Application.loadedLevel);
		Do("key Escape", "click Yes");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(0, PlayerPrefs.GetInt("Score"));
		// Leaving through Yes keeps the high score of 8.
		Assert.Equal(8, PlayerPrefs.GetInt("HighScore1"));
	}

	[Fact]
	public void MusicShotAndHitSoundsFollowTheSoundSetting()
	{
		Load("Slingshot1");
		// With sound on, music plays at 0.15; muting sets it to 0 and writes no "sound:" lines.
		Assert.Equal(0.15f, Find<AudioSource>("Main Camera").volume);
		Shoot("Bat", -5.5f, -4.5f);
		Jump(Meter());
		Assert.Equal(1, Meter().score);
		Assert.Contains("sound: shoot", output.ToString());
		Assert.Contains("Hit", output.ToString());

		PlayerPrefs.SetInt("Sound", 1);
		// Clears the messages captured from the first round so only the muted round is checked.
		output.GetStringBuilder().Clear();
		Load("Slingshot1");
		Assert.Equal(0f, Find<AudioSource>("Main Camera").volume);
		Shoot("Bat", -5.5f, -4.5f);
		Jump(Meter());
		Assert.Equal(1, Meter().score);
		Assert.DoesNotContain("sound:", output.ToString());
	}

	[Fact]
	public void BannerIsHiddenInMenusShownInPlayAndInterstitialsShowOneTimeInThree()
	{
		Load("MainMenu");
		Do("wait 1.1");
		Assert.True(AdvertisementScript.instance.hidden);
		Do("click Play", "wait 1.1");
		Assert.True(AdvertisementScript.instance.hidden);
		Do("click Slingshot", "wait 1.1");
		Assert.False(AdvertisementScript.instance.hidden);
		Do("key Escape", "click Yes", "wait 1.1");
		Assert.True(AdvertisementScript.instance.hidden);
		Do("click Play", "click Slingshot", "wait 1.1");
		PlayerPrefs.SetInt("Stage", 1);
		// One second runs out within the next 1.1-second wait, loading GameOver, where the banner
		// shows.
		Meter().time = 1f;
		Do("wait 1.1");
		Assert.Equal(8, Application.loadedLevel);
		Assert.False(AdvertisementScript.instance.hidden);
		Do("click Menu", "wait 1.1");
		Assert.True(AdvertisementScript.instance.hidden);

		output.GetStringBuilder().Clear();
		for (int i = 0; i < 60; i++)
		{
			Load("GameOver");
			Do("wait 0.5");
		}
		// Counts the occurrences by splitting on the word; one in three of 60 loads is 20, and 10
		// to 30 allows for chance.
		int shown = output.ToString().Split("interstitial").Length - 1;
		Assert.InRange(shown, 10, 30);
	}
}
