using UnityEngine;

using GoogleMobileAds.Api;

public class BannerAd : MonoBehaviour
{
	private BannerView bannerView;

	private void OnLevelWasLoaded(int level)
	{
		if(PlayerPrefs.GetInt("RemovedAds")==1)
		return;
	
		if(Application.loadedLevelName=="WORLD_MP")
		{
		
			if(bannerView !=null)
			bannerView.Destroy();
		
			return;
		}
	
		if(Application.loadedLevelName=="LOBBY")
		RequestBanner();
		else
		{
		
			if(bannerView!=null)
			{
			bannerView.Hide();
			bannerView.Destroy();	
			}
		
		}
	}

	private void RequestBanner()
	{

		if(PlayerPrefs.GetInt("UnlimitedPlays")==1)
		return;
	
		if(Application.loadedLevelName=="WORLD_MP")
		return;
	#if UNITY_EDITOR
	        string adUnitId = "unused";
	#elif UNITY_ANDROID
	        string adUnitId = "ANDROID_BANNER_AD_UNIT_ID";
	#elif UNITY_IPHONE
	        string adUnitId = "IOS_BANNER_AD_UNIT_ID";
	#else
	        string adUnitId = "unexpected_platform";
	#endif

	       if(bannerView!=null)
	       bannerView.Destroy();

	       // Create a 320x50 banner at the bottom of the screen.
	       bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

	       // Create an empty ad request.
	       AdRequest request = new AdRequest.Builder().Build();

	       // Load the banner with the request.
	       bannerView.LoadAd(request);
	
	}


}
