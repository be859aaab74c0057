// Stand-ins for the ad services (Google Mobile Ads and Unity Ads). Ad services are not rebuilt: these
// load and play at once and say on standard output what happened.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize { public static readonly AdSize Banner = new AdSize(); }
	public enum AdPosition { Bottom }

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class BannerView
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { Console.WriteLine("[ads] banner loaded"); }
		public void Hide() { Console.WriteLine("[ads] banner hidden"); }
		public void Destroy() { Console.WriteLine("[ads] banner destroyed"); }
	}

	public class InterstitialAd
	{
		bool loaded;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { loaded = true; Console.WriteLine("[ads] interstitial loaded"); }
		public bool IsLoaded() { return loaded; }
		public void Show() { loaded = false; Console.WriteLine("[ads] interstitial shown"); }
		public void Destroy() { loaded = false; Console.WriteLine("[ads] interstitial destroyed"); }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions { public Action<ShowResult> resultCallback; }

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		public static bool isShowing { get; private set; }
		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		/// <summary>
		/// Any placement counts as ready once Initialize has run, unlike Unity Ads, which reports
		/// ready only when an ad for that placement has loaded.
		/// </summary>
		public static bool IsReady(string placementId) { return isInitialized; }
		// The ad plays to its end at once.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("[ads] video played: " + (placementId ?? "default placement"));
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
		}
		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Register() { Host.Cleared += () => isInitialized = false; }
	}
}
