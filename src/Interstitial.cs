/*
 * Half a second after start, shows an interstitial ad with a one-in-three chance, since
 * Random.Range(0, 3) yields 0, 1 or 2.
 */
using UnityEngine;

public class Interstitial : MonoBehaviour 
{
	private int draw;

	void Start () 
	{
		Invoke ("CallInterstitial", 0.5f);
	}

	void CallInterstitial()
	{
		draw = Random.Range (0, 3);
		if (draw == 1) 
		{
			AdvertisementScript.instance.ShowInterstitial ();
		}
	}
}
