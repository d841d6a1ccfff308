// Stand-in for the Google Mobile Ads (AdMob) plug-in: no real ad; a shown banner is printed.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView
    {
        readonly string unitId;
        readonly AdPosition position;
        bool loaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            unitId = adUnitId;
            this.position = position;
        }

        /// <summary>
        /// Only marks the banner loaded; unlike the plug-in, no ad is fetched over the network, and
        /// loading never fails.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; }

        public void Show()
        {
            if (loaded) Console.WriteLine("[ads] banner " + unitId + " at " + position);
        }
    }
}
