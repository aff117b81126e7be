// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready, is shown at once
// (logged as "Ad shown") and finishes.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static void Initialize(string appId, bool testMode) { isInitialized = true; }
		public static bool IsReady() { return true; }
		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Ad shown");
			options?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
