using UnityEngine;
using GoogleMobileAds.Api;

public class InterstitialController
{
	public static bool doShowAds = false;
	
	private static string AdBuddiz_adUnitId = "YOUR_ADBUDDIZ_PUBLISHER_KEY";
	
	private static string currentLevelToLoad;
	
	private static string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
	
	private static InterstitialAd andr_interstitial;
	
	
	public static void init()
	{
	
		#if UNITY_ANDROID
		{
	
			andr_interstitial = new InterstitialAd(adUnitId);
			
			AdBuddizBinding.SetAndroidPublisherKey(AdBuddiz_adUnitId);
			AdBuddizBinding.CacheAds();
			AdBuddizManager.didShowAd += AdBuddiz_DidShowAd;
			

        }
		#endif
	
	}
	
	
	public static void loadInterstitial()
	{
		if (!doShowAds)
			return;
		
		if (andr_interstitial==null) 
			andr_interstitial = new InterstitialAd(adUnitId);
		
		if (!andr_interstitial.IsLoaded()) 
		{
			AdRequest request = new AdRequest.Builder().AddTestDevice("EDLV-ZQDO-Z24T-X").Build();
			andr_interstitial.LoadAd(request);
		}
	}
	
	
	public static bool showInterstitial(string levelToLoad)
	{
		if (!doShowAds)
			return false;
		
		if (AdBuddizBinding.IsReadyToShowAd() == true)
		{
			currentLevelToLoad = levelToLoad;
			AdBuddizBinding.ShowAd();
			return true;
		}
		else if (andr_interstitial != null && andr_interstitial.IsLoaded())
		{
			andr_interstitial.AdOpened += (object sender, System.EventArgs e) => {
				Application.LoadLevel(levelToLoad);
			};
			
			andr_interstitial.AdClosing += (object sender, System.EventArgs e) => {
				andr_interstitial.Destroy(); 
				andr_interstitial = null;
			};
			andr_interstitial.Show();
			return true;
		}
		return false;
	}
	
	public static void AdBuddiz_DidShowAd()
	{
		Application.LoadLevel(currentLevelToLoad);
	}
}
