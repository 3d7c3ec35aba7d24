/*
 * Fills the game-over screen from the persisted Score and from the high score that matches the
 * current Stage. It offers a replay of the same mode or a return to scene 0. Replay picks a level
 * the same way as the mode-select menu, redrawing until the pick differs from the last one played.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManagerGO : MonoBehaviour 
{

	public Button rePlay;
	public Button menu;
	public Text tscore;
	public Text thighscore;
	public Text coins;
	public Text describer;
	private int score;
	private int highscore;
	private int tempCoins;

	// Use this for initialization
	void Start () 
	{
		rePlay.onClick.AddListener (() => {
			Play();
		});

		menu.onClick.AddListener (() => {
			Menu ();
		});

		score = PlayerPrefs.GetInt ("Score");
		// A Stage outside 1 to 3 leaves highscore at 0 and the describer text unchanged.
		switch (PlayerPrefs.GetInt ("Stage"))
		{
		case 1:
			highscore = PlayerPrefs.GetInt ("HighScore1");
			describer.text = "Slingshot";
			break;
		case 2:
			highscore = PlayerPrefs.GetInt ("HighScore2");
			describer.text = "Advanced";
			break;
		case 3:
			highscore = PlayerPrefs.GetInt ("HighScore3");
			describer.text = "Ghost";
			break;
		}
		tscore.text = "Score: "+score;
		thighscore.text = "Highscore: "+highscore;
	}

	void Play()
	{
		// At most one of the three Stage checks matches, since nothing between them changes Stage;
		// any other Stage value makes the button do nothing.
		if (PlayerPrefs.GetInt ("Stage") == 1)
		{
			do 
			{
				int sceneIndex = Random.Range (1, 4);
				if (sceneIndex != PlayerPrefs.GetInt ("LastSling"))
				{
					PlayerPrefs.SetInt ("LastSling", sceneIndex);
					Application.LoadLevel (sceneIndex);
					break;
				}
			} while (true);
		}
		if (PlayerPrefs.GetInt ("Stage") == 2)
		{
			do 
			{
				int sceneIndex = Random.Range (4, 7);
				if (sceneIndex != PlayerPrefs.GetInt ("LastAdvanced"))
				{
					PlayerPrefs.SetInt ("LastAdvanced", sceneIndex);
					Application.LoadLevel (sceneIndex);
					break;
				}
			} while (true);
		}
		if (PlayerPrefs.GetInt ("Stage") == 3)
		{
			Application.LoadLevel ("Ghost");
		}
	}

	void Menu()
	{
		Application.LoadLevel (0);
	}

	void Update()
	{
		if (Input.GetKey (KeyCode.Escape))
		{
			Application.LoadLevel (0);
		}
	}
}
