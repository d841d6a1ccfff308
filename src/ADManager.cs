/*
 * Shows a bottom banner through Google Mobile Ads as soon as the object starts, and on request
 * shows an AdTapsy interstitial once one has been cached. Start builds and shows the banner, then
 * attaches logging handlers to every AdTapsy event before starting the AdTapsy session, so events
 * raised after the session begins reach them. ShowAD is the entry point for showing a full-screen
 * ad, and the Back key closes whatever AdTapsy ad is open.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ADManager : SingleTon<ADManager>
{
    /// <summary>
    /// Kept as a field so the banner created in Start stays referenced for the life of this object.
    /// </summary>
    BannerView bannerView;

    /// <summary>
    /// Forwards to the interstitial path only. When no interstitial is cached the call just logs
    /// and shows nothing, so callers must not wait for an ad to close.
    /// </summary>
    internal void ShowAD()
    {
        ShowInterstitial();
    }

    private void ShowRewardedVideo()
    {
        // The readiness check keeps the show call from running before a rewarded video has been
        // cached.
        if (AdTapsy.IsRewardedVideoReadyToShow())
        {
            Debug.Log("Ad is ready to be shown");
            AdTapsy.ShowRewardedVideo();
        }
        else {
            Debug.Log("Ad is not ready to be shown");
        }
    }

    private void ShowInterstitial()
    {
        if (AdTapsy.IsInterstitialReadyToShow())
        {
            Debug.Log("Ad is ready to be shown");
            AdTapsy.ShowInterstitial();
        }
        else
        {
            Debug.Log("Ad is not ready to be shown");
        }
    }

    void Start()
    {

        bannerView = new BannerView("YOUR_ADMOB_BANNER_UNIT_ID", AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();

        // Each handler below compares zoneId with the AdTapsy type constants and only logs, so ad
        // events never change game state. Any other zone id is ignored.
        AdTapsy.OnAdCached += (int zoneId) =>
        {
            if (zoneId == AdTapsy.TYPE_INTERSTITIAL)
            {
                Debug.Log("***AdTapsy cached interstitial ad***");
            }
            else if (zoneId == AdTapsy.TYPE_REWARDED_VIDEO)
            {
                Debug.Log("***AdTapsy cached rewarded ad***");
            }
        };

        AdTapsy.OnAdShown += (int zoneId) =>
        {
            if (zoneId == AdTapsy.TYPE_INTERSTITIAL)
            {
                Debug.Log("***AdTapsy showed interstitial ad***");

            }
            else if (zoneId == AdTapsy.TYPE_REWARDED_VIDEO)
            {
                Debug.Log("***AdTapsy showed rewarded ad***");
            }
        };

        AdTapsy.OnAdSkipped += (int zoneId) =>
        {
            if (zoneId == AdTapsy.TYPE_INTERSTITIAL)
            {
                Debug.Log("***AdTapsy skipped interstitial ad***");

            }
            else if (zoneId == AdTapsy.TYPE_REWARDED_VIDEO)
            {
                Debug.Log("***AdTapsy skipped rewarded ad***");
            }
        };

        AdTapsy.OnAdFailedToShow += (int zoneId) =>
        {
            if (zoneId == AdTapsy.TYPE_INTERSTITIAL)
            {
                Debug.Log("***AdTapsy failed to show interstitial ad***");

            }
            else if (zoneId == AdTapsy.TYPE_REWARDED_VIDEO)
            {
                Debug.Log("***AdTapsy failed to show rewarded ad***");
            }
        };

        AdTapsy.OnAdClicked += (int zoneId) =>
        {
            if (zoneId == AdTapsy.TYPE_INTERSTITIAL)
            {
                Debug.Log("***AdTapsy clicked interstitial ad***");

            }
            else if (zoneId == AdTapsy.TYPE_REWARDED_VIDEO)
            {
                Debug.Log("***AdTapsy clicked rewarded ad***");
            }
        };

        // Only logs the amount. No reward is given to the player here.
        AdTapsy.OnRewardEarned += (int amount) =>
        {
            Debug.Log("***AdTapsy reward earned " + amount + "***");
        };

        AdTapsy.StartSessionAndroid("YOUR_ADTAPSY_APP_ID");

    }

    void Update()
    {
               // GameStateManager also reads Escape on the same press and opens its exit popup
               // unless a message box is already shown.
               if (Input.GetKeyDown(KeyCode.Escape))
               {
                   AdTapsy.CloseAd();
               }
    }

}
