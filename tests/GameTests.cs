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
		UnityEngine.Random.seed = 7;
		Engine.quit = false;
		AdvertisementScript.instance.hidden = true;
		Scenes.Register();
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
		Engine.Frame();
		Engine.Frame();
	}

	private static T Find<T>(string name) where T : Component
	{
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
		for (int i = 0; i < 1500; i++)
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
		Do("mouse -6 -4", "down", "mouse -6 -7");
		GameObject target = Spawned(key, minX, maxX);
		Do("up");
		return target;
	}

	// Runs frames until the score changes or the time runs out; returns the time left just before.
	private static float UntilScored(Meter2 meter, float seconds)
	{
		int score = meter.score;
		float before = meter.time;
		for (int i = 0; i < seconds / 0.02f && meter.score == score; i++)
		{
			before = meter.time;
			Engine.Frame();
		}
		return before;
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
		Assert.Equal("60%", TextOf("SlingshotPercent"));
		Assert.Equal("0%", TextOf("AdvancedPercent"));
		Assert.Equal(3 / (5 / 0.97f) + 0.03f, Find<Image>("SlingshotFill").fillAmount, 4);
		Assert.True(Find<Image>("AdvancedLock").enabled);
		foreach (string[] mode in new[] { new[] { "Advanced", "Slingshot" }, new[] { "Ghost", "Advanced" }, new[] { "Monster", "Ghost" } })
		{
			Do("click " + mode[0]);
			Assert.Equal("You must achieve a Highscore of 5 in " + mode[1] + " mode to play in " + mode[0] + " mode!", TextOf("MessageText"));
			Assert.Equal(9, Application.loadedLevel);
			Do("click OK");
			Assert.Null(GameObject.Find("MessagePanel"));
		}
		Do("click Slingshot");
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
		Assert.Equal("100%", TextOf("AdvancedPercent"));
		Assert.Equal(1f, Find<Image>("AdvancedFill").fillAmount);
		Do("click Advanced");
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
		Assert.Equal(35f, meter.time, 1);
		Assert.Equal("Time remaining: " + (int)meter.time, TextOf("Timer"));
		Assert.Equal("Score = 0", TextOf("Score"));
		meter.score = 3;
		meter.time = 15.5f;
		Do("wait 0.5");
		Assert.Equal("", TextOf("Timer"));
		Do("wait 0.1");
		Assert.Equal("Time remaining: 14", TextOf("Timer"));
		Assert.Equal("Score = 3", TextOf("Score"));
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
		Meter().time = 1.01f;
		Do("wait 0.1");
		Assert.Equal(8, Application.loadedLevel);
		Assert.Equal(highScore, PlayerPrefs.GetInt("HighScore2"));
		Assert.Equal(stage == 2 ? 6 : 0, PlayerPrefs.GetInt("Score"));
	}
}
