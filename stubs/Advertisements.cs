// Stand-in for the rewarded video ad service (UnityEngine.Advertisements). No ad is shown: Show
// prints the placement and answers at once with the outcome that the ADS setting names
// (finished by default, skipped or failed); with ADS=none no ad is ever ready.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        static string Setting { get { return (Environment.GetEnvironmentVariable("ADS") ?? "finished").ToLowerInvariant(); } }

        internal static void Reset() { initialized = false; }

        public static void Initialize(string gameId) { initialized = Setting != "none"; }

        public static bool IsReady(string placementId) { return initialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("Ad: {0}", placementId);
            ShowResult result = Setting == "skipped" ? ShowResult.Skipped : Setting == "failed" ? ShowResult.Failed : ShowResult.Finished;
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }
    }
}
