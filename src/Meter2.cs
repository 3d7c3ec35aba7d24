/*
 * Counts time down each frame at timeDrainRate per second and mirrors it on a scrollbar. Once time
 * falls below 1, it saves score as the last Score and, if higher, as the current Stage's high
 * score, then loads the game-over scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Meter2 : MonoBehaviour {

	public Scrollbar TimeBar;
	public int score;
	public float time = 45f;
	public float timeDrainRate = 1f;
	
	// Update is called once per frame
	void Update () 
	{
		// Draining continues while time is at least 1; any value below 1 ends the round.
		if (time >= 1f) 
		{
			time -= Time.deltaTime*timeDrainRate;
		} 
		else if (time <= 1f) 
		{
			if (PlayerPrefs.GetInt("Stage") == 1)
			{
				PlayerPrefs.SetInt ("Score", score);
				if (score > PlayerPrefs.GetInt ("HighScore1"))
				{
					PlayerPrefs.SetInt ("HighScore1", score);
				}
			}
			else if (PlayerPrefs.GetInt("Stage") == 2)
			{
				PlayerPrefs.SetInt ("Score", score);
				if (score > PlayerPrefs.GetInt ("HighScore2"))
				{
					PlayerPrefs.SetInt ("HighScore2", score);
				}
			}
			else if (PlayerPrefs.GetInt("Stage") == 3)
			{
				PlayerPrefs.SetInt ("Score", score);
				if (score > PlayerPrefs.GetInt ("HighScore3"))
				{
					PlayerPrefs.SetInt ("HighScore3", score);
				}
			}
			Application.LoadLevel("GameOver");
		}

		// The bar maps the time left above 1 onto a 60-second span, e.g. the default 45 gives (45
		// - 1) / 60 ≈ 0.73.
		TimeBar.size = (time-1)/60;
	}
}
