// Stand-in for the Unity Ads service (UnityEngine.Advertisements): there is no ad network here. No ad
// is ever ready unless a test's own call sets Ready; Show only counts.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static bool Ready { get; set; }
        public static int Shown { get; internal set; }

        public static bool IsReady() { return Ready; }
        public static void Show() { Shown++; }
    }
}
