/*
 * Each frame, shows Meter2's score and remaining time. Once time drops below 15, it starts a
 * single Blink coroutine that flashes the timer text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreGUI : MonoBehaviour {

	public Text timer;
	public Text score;
	public Meter2 meter;
	private bool blinking;

	void Start () 
	{

	}
	
	void Update () 
	{
		// The cast truncates, so 14.9 seconds shows as 14.
		int time = (int)meter.time;
		score.text = "Score = " + meter.score;
		if (meter.time >= 15f)
			timer.text = "Time remaining: " + time.ToString ();
		else if(!blinking)
		{
			StartCoroutine (Blink ());
			blinking = true;
		}

	}
	public IEnumerator Blink()
	{
		while(meter.time <= 15f)
		{
			timer.text = string.Empty;
			yield return new WaitForSeconds(.1f);
			int time = (int)meter.time;
			timer.text = "Time remaining: " + time.ToString ();
			yield return new WaitForSeconds(.1f);
			// Clearing the flag lets Update start a new blink the next time the time falls below
			// 15.
			if(meter.time > 15f)
				blinking = false;
		}
	}
}
