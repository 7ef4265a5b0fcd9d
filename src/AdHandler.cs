/*
 * Wraps the AdMob Android plugin in static calls. init starts the plugin and requests an
 * interstitial. Every banner or interstitial call first runs setTestDevices, which hooks the
 * plugin's events on its first call after init. Two static flags track loads that are still
 * pending; the received events clear them, and a dismissed interstitial at once requests the next
 * one. Interstitials are skipped when Persistent.disableAds is set, but showTopRightAdvert does
 * not check that flag.
 */
using UnityEngine;

public class AdHandler
{
		public static bool waiting_for_banner;
		public static bool waiting_for_interstitial;
		/// <summary>
		/// Set by init. setTestDevices does nothing until this is true, so events are only
		/// subscribed after init has run.
		/// </summary>
		public static bool initialised = false;

		/// <summary>
		/// Guards the one-time event subscription so that repeated ad calls do not add the same
		/// handlers again.
		/// </summary>
		static bool has_set_test_devices = false;

	public static void init(bool force = false)
	{
				
		// With force, the plugin is set up again and a new interstitial is requested even if one
		// is already ready.
		if(initialised == false || force == true)
		{
			initialised = true;
			AdMobAndroid.init(StaticBits.AdMobID);
			// initialised is already true here, so the setTestDevices call inside
			// requestInterstitial subscribes the events at this point.
			requestInterstitial(true);
			Debug.Log ("requesting ads...");
		}
	}

	public static bool willAdvertShow()
	{
		return !Persistent.disableAds;
	}

	static void setTestDevices()
	{
		if(initialised == true)
		{
			if(has_set_test_devices == false)
			{
				has_set_test_devices = true;
				// Passes an empty list, so no device is registered as a test device.
				AdMobAndroid.setTestDevices(new string[0]);
				
				AdMobAndroidManager.interstitialDismissingScreenEvent += HandleAdMobAndroidManagerinterstitialDismissingScreenEvent;
				AdMobAndroidManager.interstitialFailedToReceiveAdEvent += HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent;
				AdMobAndroidManager.failedToReceiveAdEvent += HandleAdMobAndroidManagerfailedToReceiveAdEvent;
				AdMobAndroidManager.receivedAdEvent += HandleAdMobAndroidManagerreceivedAdEvent;
				AdMobAndroidManager.interstitialReceivedAdEvent += HandleAdMobAndroidManagerinterstitialReceivedAdEvent;
				AdMobAndroidManager.leavingApplicationEvent += HandleAdMobAndroidManagerleavingApplicationEvent;
			}
		}
	}

	static void HandleAdMobAndroidManagerleavingApplicationEvent ()
	{
	}

	static void HandleAdMobAndroidManagerinterstitialReceivedAdEvent ()
	{
		waiting_for_interstitial = false;
	}

	static void HandleAdMobAndroidManagerreceivedAdEvent ()
	{
		waiting_for_banner = false;
	}

	static void HandleAdMobAndroidManagerfailedToReceiveAdEvent (string obj)
	{
	}

	static void HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent (string obj)
	{
	}

	static void HandleAdMobAndroidManagerinterstitialDismissingScreenEvent ()
	{
		dismissed();
	}

	public static bool isTablet()
	{
		float width = Screen.currentResolution.width;
		float height = Screen.currentResolution.height;
		float dpi = Screen.dpi;
		// Screen diagonal in inches, cut to two decimals. For example, 1080x1920 at 440 dpi gives
		// about 2.45 and 4.36 inches, a diagonal of 5.00, which is not above 5, so it counts as a
		// phone.
		float size = Mathf.Floor(Mathf.Sqrt(Mathf.Pow((width / dpi), 2) + Mathf.Pow((height / dpi), 2)) * 100) / 100;
		
		return size > 5f;
	}
	
	public static void showTopRightAdvert(bool bottom = false, bool right = true)
	{
		setTestDevices();
		AdMobAdPlacement placement = AdMobAdPlacement.TOP_RIGHT;
		
		if(bottom == true)
		{	placement = AdMobAdPlacement.BOTTOM_LEFT;}
		
		if(bottom == true)
		{
			if(right == true){
				placement = AdMobAdPlacement.BOTTOM_RIGHT;
			}
			else{
				placement = AdMobAdPlacement.BOTTOM_RIGHT;
			}
			// Whatever the branches above chose, the bottom case ends as BOTTOM_CENTER and the top
			// case as CENTERED, and that value is passed to createBanner.
			placement = AdMobAdPlacement.BOTTOM_CENTER;
		}
		else
		{
			if(right == true){
				placement = AdMobAdPlacement.TOP_RIGHT;
			}
			else{
				placement = AdMobAdPlacement.TOP_LEFT;
			}
			placement = AdMobAdPlacement.CENTERED;
		}

		// The current banner is removed first, so only the new banner exists after the call.
		AdMobAndroid.destroyBanner();
		if(true == isTablet())
		{
			// Screens over five inches get the 320x50 size; smaller ones get 320x100.
			AdMobAndroid.createBanner(StaticBits.AdMobID, AdMobAndroidAd.IPhone_320x50, placement);
		}
		else
		{
			AdMobAndroid.createBanner(StaticBits.AdMobID, AdMobAndroidAd.Large_320x100, placement);
		}
	}
	
	public static void requestInterstitial(bool force = false)
	{
		setTestDevices();
		// A ready interstitial is kept unless force is set. Otherwise a new one is requested, but
		// only when ads are enabled, and the waiting flag stays set until the received event
		// clears it.
		if(AdMobAndroid.isInterstitalReady() == true && force == false)
		{
			waiting_for_interstitial = false;
		}
		else
		{
			if(willAdvertShow() == true)
			{
				waiting_for_interstitial = true;
				AdMobAndroid.requestInterstital(StaticBits.InterstitialID);
			}
		}
	}

	public static void showLargeAd()
	{
		// Nothing is shown while a request is still pending. The banner is destroyed before the
		// interstitial is displayed.
		if(waiting_for_interstitial == false)
		{
			if(willAdvertShow())
			{
				AdMobAndroid.destroyBanner();
				AdMobAndroid.displayInterstital();
				Persistent.isShowingInterstitial = true;
			}
		}
	}
	
	/// <summary>
	/// Called from the dismiss event, so the next interstitial is queued straight away.
	/// </summary>
	public static void dismissed()
	{
		requestInterstitial(  true);
	}

	public static void hideAdverts()
	{
		if(willAdvertShow())
		{
			destroyStuff(false);
		}
	}

	/// <summary>
	/// killContext is not read; only the banner is removed.
	/// </summary>
	public static void destroyStuff(bool killContext = false)
	{
		AdMobAndroid.destroyBanner();
	}
}
