/*
 * Runs the mode-select menu. It unlocks modes by comparing stored high scores with inspector
 * thresholds and shows each mode's progress as a fill bar and a percentage. A mode button writes
 * the persisted Stage and loads a scene for that mode; Stage is later read by the game-over screen
 * and the timer to pick which high score to use. A locked mode instead opens an info panel that OK
 * closes, and Escape returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager2 : MonoBehaviour 
{
	public int scoreToAdvanced;
	public int scoreToGhost;
	public int scoreToMonster;
	public Button slingshot;
	public Button advanced;
	public Button ghost;
	public Button monster;
	public Text slingP;
	public Text advancedP;
	public Text ghostP;
	public Image slingIMG;
	public Image advancedIMG;
	public Image ghostIMG;
	public Image lockAdvanced;
	public Image lockGhost;
	public Image lockMonster;
	public GameObject panel;
	public Text panelText;
	public Button panelButton;

	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.GetInt ("HighScore1") >= scoreToAdvanced)
		{
			lockAdvanced.enabled = false;
		}
		if (PlayerPrefs.GetInt ("HighScore2") >= scoreToGhost)
		{
			lockGhost.enabled = false;
		}

		panel.SetActive (false);

		float maxAdvanced;
		float maxGhost;
		float maxMonster;

		// Dividing each threshold by 0.97 makes a score equal to it fill 97% of the bar, and the
		// added 0.03 brings that to 1.0 while leaving a sliver at zero. For example, threshold 100
		// gives a max of about 103.09, so a score of 50 fills about 0.485 + 0.03 = 0.515.
		maxAdvanced = scoreToAdvanced / 0.97f;
		maxGhost = scoreToGhost / 0.97f;
		maxMonster = scoreToMonster / 0.97f;

		slingIMG.fillAmount = (PlayerPrefs.GetInt ("HighScore1") / maxAdvanced) + 0.03f;
		advancedIMG.fillAmount = (PlayerPrefs.GetInt ("HighScore2") / maxGhost) + 0.03f;
		ghostIMG.fillAmount = (PlayerPrefs.GetInt ("HighScore3") / maxMonster) + 0.03f;

		// Integer division truncates the percentage, e.g. 33 out of 50 gives 3300 / 50 = 66%; any
		// score above the threshold shows 100%.
		slingP.text = PlayerPrefs.GetInt ("HighScore1") <= scoreToAdvanced ? (PlayerPrefs.GetInt ("HighScore1") * 100) / scoreToAdvanced + "%" : 100 + "%";
		advancedP.text = PlayerPrefs.GetInt ("HighScore2") <= scoreToGhost ? (PlayerPrefs.GetInt ("HighScore2") * 100) / scoreToGhost + "%" : 100 + "%";
		ghostP.text = PlayerPrefs.GetInt ("HighScore3") <= scoreToMonster ? (PlayerPrefs.GetInt ("HighScore3") * 100) / scoreToMonster + "%" : 100 + "%";

		slingshot.onClick.AddListener (() => {
			Slingshot ();
		});

		advanced.onClick.AddListener (() => {
			Advanced();
		});

		ghost.onClick.AddListener (() => {
			Ghost();
		});

		monster.onClick.AddListener (() => {
			Monster();
		});

		panelButton.onClick.AddListener (() => {
			OK();
		});
	}

	void Slingshot()
	{
		PlayerPrefs.SetInt ("Stage", 1);
		// Draws scene 1, 2 or 3 (the int Random.Range excludes its upper bound) until it differs
		// from the stored last one, so the same level is not picked twice in a row; the pick is
		// saved before loading.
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

	void Advanced()
	{
		if (PlayerPrefs.GetInt ("HighScore1") >= scoreToAdvanced)
		{
			PlayerPrefs.SetInt ("Stage", 2);
			do 
			{
				// Same redraw rule over scenes 4 to 6, remembered under LastAdvanced.
				int sceneIndex = Random.Range (4, 7);
				if (sceneIndex != PlayerPrefs.GetInt ("LastAdvanced"))
				{
					PlayerPrefs.SetInt ("LastAdvanced", sceneIndex);
					Application.LoadLevel (sceneIndex);
					break;
				}
			} while (true);
		} 
		else
		{
			panelText.text = "You must achieve a Highscore of "+scoreToAdvanced+" in Slingshot mode to play in Advanced mode!";
			panel.SetActive (true);
		}
	}

	void Ghost()
	{
		if (PlayerPrefs.GetInt ("HighScore2") >= scoreToGhost)
		{
			PlayerPrefs.SetInt ("Stage", 3);
			Application.LoadLevel ("Ghost");
		} 
		else
		{
			panelText.text = "You must achieve a Highscore of "+scoreToGhost+" in Advanced mode to play in Ghost mode!";
			panel.SetActive (true);
		}
	}

	void Monster()
	{
		// Reaching the threshold only records Stage 4; no scene is loaded here.
		if (PlayerPrefs.GetInt ("HighScore3") >= scoreToMonster)
		{
			PlayerPrefs.SetInt ("Stage", 4);
		} 
		else
		{
			panelText.text = "You must achieve a Highscore of "+scoreToMonster+" in Ghost mode to play in Monster mode!";
			panel.SetActive (true);
		}
	}

	void OK()
	{
		panel.SetActive (false);
	}

	void Update()
	{
		if (Input.GetKey (KeyCode.Escape))
		{
			Application.LoadLevel ("MainMenu");
		}
	}
}
