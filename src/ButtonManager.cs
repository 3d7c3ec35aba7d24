/*
 * Drives the first menu. It shows the three stored high scores and toggles the persisted Sound
 * setting between 0 and 1 with a matching sprite. Play loads the second menu. Escape opens a
 * quit-confirmation panel, whose Yes quits and No closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour 
{
	public Button play;
	public Button sound;
	public Sprite withSound;
	public Sprite noSound;
	public Button yes;
	public Button no;
	public GameObject panel;
	public Text hs1;
	public Text hs2;
	public Text hs3;
	private int score;

	void Start () 
	{
		panel.SetActive(false);

		hs1.text = "Slingshot: "+PlayerPrefs.GetInt ("HighScore1");
		hs2.text = "Advanced: "+PlayerPrefs.GetInt ("HighScore2");
		hs3.text = "Ghost: "+PlayerPrefs.GetInt ("HighScore3");

		// A stored Sound value other than 0 or 1 leaves the button sprite as it was set in the
		// scene.
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			sound.image.sprite = withSound;
		}
		else if (PlayerPrefs.GetInt("Sound") == 1)
		{
			sound.image.sprite = noSound;
		}

		play.onClick.AddListener (() => {
			Play ();
		});

		sound.onClick.AddListener (() => {
			Sound ();
		});

		yes.onClick.AddListener (() => {
			Yes ();
		});

		no.onClick.AddListener (() => {
			No ();
		});
			}

	void Play()
	{
		Application.LoadLevel ("MainMenu2");
	}

	void Sound()
	{
		// Sound 0 is read as on, since sound clips elsewhere play only when it is 0.
		if (PlayerPrefs.GetInt("Sound") == 0)
		{
			PlayerPrefs.SetInt("Sound", 1);
			sound.image.sprite = noSound;
		}
		else if (PlayerPrefs.GetInt("Sound") == 1)
		{
			PlayerPrefs.SetInt("Sound", 0);
			sound.image.sprite = withSound;
		}
	}

	void Yes()
	{
		Application.Quit ();
	}

	void No()
	{
		panel.SetActive(false);
	}

	void Update()
	{
		// GetKey is true on every frame the key is held, so the panel simply stays shown.
		if (Input.GetKey (KeyCode.Escape))
		{
			panel.SetActive (true);
		}
	}
}
