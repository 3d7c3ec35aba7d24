/*
 * One second after the scene starts, sets the shared ad script's hidden flag (true in scene 0 or
 * 9, false elsewhere) and then calls ShowBanner on it.
 */
using UnityEngine;

public class AdCaller : MonoBehaviour 
{
	void Start() 
	{
		if (Application.loadedLevel == 0 || Application.loadedLevel == 9)
		{
			Invoke ("HideBanner", 1f);
		}
		else
		{
			Invoke ("CallBanner", 1f);
		}
	}

	void CallBanner()
	{
		AdvertisementScript.instance.hidden = false;
		AdvertisementScript.instance.ShowBanner ();
	}

	void HideBanner()
	{
		AdvertisementScript.instance.hidden = true;
		AdvertisementScript.instance.ShowBanner ();
	}
}
