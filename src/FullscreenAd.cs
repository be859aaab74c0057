using UnityEngine;

using GoogleMobileAds.Api;
public class FullscreenAd : MonoBehaviour
{
	private InterstitialAd interstitial;

	private void Start()
	{
		DontDestroyOnLoad(gameObject);
		RequestShowInterstitial();
		if(interstitial!=null)
		{
		if(interstitial.IsLoaded())
		interstitial.Show();
		}
	
	}

	private void OnLevelWasLoaded(int level)
	{
		if(PlayerPrefs.GetInt("RemovedAds")==1)
		return;
	
		if(Application.loadedLevelName=="LOBBY" || Application.loadedLevelName =="Titlescreen")
		{
		
			if(interstitial!=null)
			{
				if(interstitial.IsLoaded())
				interstitial.Show();
				else
				RequestShowInterstitial();
			}else
			{
			RequestShowInterstitial();
			}
			
		
		
		}
		else
		if(Application.loadedLevelName =="WORLD_MP")
		{
			
			if(interstitial!=null)
				interstitial.Destroy();
				
			RequestShowInterstitial();
		
		
		}
		
	}

	public void RequestShowInterstitial()
	{
	
	if(PlayerPrefs.GetInt("RemovedAds")==1)
	return;
	
	if(PlayerPrefs.GetInt("IsPlayingGame")==1)
	return;
		if(interstitial!=null)
		{
				if(interstitial.IsLoaded())
				{
					interstitial.Show(); 
					return;
				}
				interstitial.Destroy();
		}
		#if UNITY_EDITOR
		          string adUnitId = "unused";
		#elif UNITY_ANDROID
		          string adUnitId = "ANDROID_INTERSTITIAL_AD_UNIT_ID";
		#elif UNITY_IPHONE
		          string adUnitId = "IOS_INTERSTITIAL_AD_UNIT_ID";
		#else
		          string adUnitId = "unexpected_platform";
		#endif
	
		         // Initialize an InterstitialAd.
		         interstitial = new InterstitialAd(adUnitId);
		        // Create an empty ad request.
		         AdRequest request = new AdRequest.Builder().Build();
		         // Load the interstitial with the request.
		         interstitial.LoadAd(request);
	
	
	}


}
