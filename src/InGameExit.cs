/*
 * During play, holding Escape shows a quit-confirmation panel. Yes resets the stored Score to 0
 * and loads the main menu, and No hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameExit : MonoBehaviour 
{

	public Button yes;
	public Button no;
	public GameObject panel;

	// Use this for initialization
	void Start () 
	{
		panel.SetActive (false);

		yes.onClick.AddListener (() => {
			Yes ();
		});

		no.onClick.AddListener (() => {
			No ();
		});
	}

	void Update()
	{
		if (Input.GetKey (KeyCode.Escape))
		{
			panel.SetActive (true);
		}
	}

	void Yes()
	{
		PlayerPrefs.SetInt ("Score", 0);
		Application.LoadLevel ("MainMenu");
	}

	void No()
	{
		panel.SetActive (false);
	}
}
