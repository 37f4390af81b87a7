// Stand-in for the Unity Ads service (UnityEngine.Advertisements): no ad is served, it only logs that one was shown.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show()
        {
            Debug.Log("[ad shown]");
        }
    }
}
