// Stand-in for Toast Analytics (an analytics service): notes each call and answers success (0).
using System;

namespace Toast.Analytics
{
	public class GameAnalytics
	{
		public static int setDebugMode(bool enable) { return Note("debug mode " + enable); }
		public static int initializeSdk(string appKey, string companyId, string appVersion, bool useLoggingUserId) { return Note("initialized " + appKey + " " + appVersion); }
		public static int traceActivation() { return Note("activation traced"); }
		public static int traceDeactivation() { return Note("deactivation traced"); }

		static int Note(string what)
		{
			Console.WriteLine("[Toast Analytics] " + what);
			return 0;
		}
	}
}
