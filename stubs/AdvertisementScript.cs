// Stand-in for the ad service's script: there is no ad network; it prints what the service would show.
using System;

public class AdvertisementScript
{
	public static AdvertisementScript instance = new AdvertisementScript();
	public bool hidden = true;

	// Puts the banner up, or takes it down while hidden is set.
	public void ShowBanner()
	{
		Console.WriteLine(hidden ? "ad: banner hidden" : "ad: banner shown");
	}

	public void ShowInterstitial()
	{
		Console.WriteLine("ad: interstitial shows");
	}
}
