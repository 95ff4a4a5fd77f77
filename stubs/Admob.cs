// Stand-in for the AdMob plug-in: no ad is fetched or shown. Each call prints one line with its
// arguments and keeps the state that a later call reads: an interstitial is ready once loaded and
// until shown.
using UnityEngine;

namespace admob
{
    public enum AdSize { Banner }

    public enum AdPosition { BOTTOM_CENTER }

    public class Admob
    {
        static readonly Admob instance = new();
        bool interstitialReady;

        public static Admob Instance() => instance;

        public void initAdmob(string bannerUnitId, string interstitialUnitId) =>
            Host.Print("admob: initAdmob banner " + bannerUnitId + ", interstitial " + interstitialUnitId);

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName) =>
            Host.Print("admob: showBannerRelative " + size + " at " + position + ", margin " + marginY + ", " + instanceName);

        public void loadInterstitial()
        {
            interstitialReady = true;
            Host.Print("admob: loadInterstitial");
        }

        public bool isInterstitialReady() => interstitialReady;

        public void showInterstitial()
        {
            interstitialReady = false;
            Host.Print("admob: showInterstitial");
        }

        public void removeBanner(string instanceName) => Host.Print("admob: removeBanner " + instanceName);

        public void removeNativeBanner(string instanceName) => Host.Print("admob: removeNativeBanner " + instanceName);
    }
}
