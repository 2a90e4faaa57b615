// Stand-in for the Chartboost SDK (an interstitial ad service): notes each call; no ad is fetched or shown.
using System;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");

		CBLocation(string name) { Name = name; }

		public string Name { get; private set; }
	}

	public class Chartboost : UnityEngine.MonoBehaviour
	{
		public static void setShouldPauseClickForConfirmation(bool shouldPause) { Console.WriteLine("[Chartboost] pause click for confirmation: " + shouldPause); }
		public static void setAutoCacheAds(bool autoCacheAds) { Console.WriteLine("[Chartboost] auto cache ads: " + autoCacheAds); }
		public static void cacheInterstitial(CBLocation location) { Console.WriteLine("[Chartboost] interstitial cached: " + location.Name); }
		public static void showInterstitial(CBLocation location) { Console.WriteLine("[Chartboost] interstitial shown: " + location.Name); }
	}
}
