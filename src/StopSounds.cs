/*
 * Sets the camera object's AudioSource volume from the saved Sound preference: 0 gives 0.15, 1
 * mutes it.
 */
using UnityEngine;

public class StopSounds : MonoBehaviour {



	// Use this for initialization
	void Start () {

		if (PlayerPrefs.GetInt ("Sound") == 0) {
			
			camera.GetComponent<AudioListener> ().audio.volume = 0.15f;	
		
		} else if(PlayerPrefs.GetInt("Sound")==1){
		camera.GetComponent<AudioListener> ().audio.volume = 0;	
		}
	}


}
