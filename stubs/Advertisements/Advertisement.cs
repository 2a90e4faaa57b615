// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: ready once Initialize was called,
// and Show answers Finished, as the service's test mode does. No ads are fetched.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static string gameId { get; private set; }

		public static bool isInitialized { get { return gameId != null; } }

		public static void Initialize(string gameId)
		{
			Advertisement.gameId = gameId;
		}

		public static bool IsReady() { return isInitialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("[Unity Ads] video shown: " + zoneId);
			if (options != null && options.resultCallback != null) options.resultCallback(isInitialized ? ShowResult.Finished : ShowResult.Failed);
		}

		/// <summary>Not the service's: the host starts each run uninitialised.</summary>
		public static void Reset() { gameId = null; }
	}
}
