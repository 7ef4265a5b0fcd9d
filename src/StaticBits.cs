using UnityEngine;

/// <summary>
/// Ad identifiers and links (placeholders on the ad server's host) and the store page.
/// </summary>
public class StaticBits {
	
	public static string AdMobID = "admob-banner-placeholder";
	public static string InterstitialID = "admob-interstitial-placeholder";
	public static string IASID = "1";
	public static string moreGamesURL = "http://ads.example/moregames";
	
	const string storeURL = "market://details?id=com.example.seaplane";
	
	public static void RateMe() {
		Application.OpenURL(storeURL);
	}
}
