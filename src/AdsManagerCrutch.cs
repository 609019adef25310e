using System.Collections;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsManagerCrutch : MonoBehaviour
{
    [SerializeField] private RectTransform positionGO;

    private BannerView bannerView;
    private bool admobWasShown = false;
    private bool shouldStopInterstitials;
    private bool firstInterstitialIsShown;
    private bool interstitialFailed;

    public string appId;
    public string adUnitIdBanner;
    public string adUnitIdInterstitial;

    void Awake()
    {
        // Runs in Awake so the SDK is set up before Start requests any ad.
        MobileAds.Initialize(appId);
    }

    // Use this for initialization
    void Start()
    {
        ShowBanner();
        var interstitial = LoadInterstitial();
        // The first interstitial shows as soon as it loads; the repeating loop and rate popup both
        // wait for it, or for its load to fail.
        StartCoroutine(ShowInterstitial(interstitial, 0));
        StartCoroutine(ShowInterstitialRepeatedly(15));
        StartCoroutine(ShowRatePopup(4));
    }

    private int DpToPx(int dp)
    {
        // 160 dpi is the 1:1 baseline, so at 320 dpi 320 dp becomes 640 px.
        return (int)(dp * (Screen.dpi / 160f));
    }
    
    private int PxToDp(int px)
    {
        return (int)(px / (Screen.dpi / 160f));
    }

    private IEnumerator ShowRatePopup(int delay)
    {
        yield return new WaitUntil(() => firstInterstitialIsShown);
        yield return new WaitForSeconds(delay);
        PaperPlaneTools.RateBox.Instance.Show();
    }
    
    private void ShowBanner()
    {
        var bannerWorldPos = positionGO.position;
        // Centres the 320 dp banner on positionGO's x. Example at 320 dpi: x 540 px minus 320 px
        // gives 220 px, which is 110 dp.
        var bannerScreenLeft = PxToDp((int)bannerWorldPos.x - DpToPx(320) / 2);
        // Unity screen y grows upward, while the banner's top is measured from the screen's top.
        var bannerScreenTop = PxToDp(Screen.height - (int)bannerWorldPos.y);
        Debug.LogFormat("Banner screen pos: [{0}, {1}]. Screen: {2}x{3}", bannerScreenLeft, bannerScreenTop, Screen.width, Screen.height);

        bannerView = new BannerView(adUnitIdBanner, AdSize.Banner, bannerScreenLeft, bannerScreenTop);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        Debug.LogFormat("Banner Size: {0}x{1}", bannerView.GetWidthInPixels(), bannerView.GetHeightInPixels());
    }

    private InterstitialAd LoadInterstitial()
    {
        InterstitialAd interstitial = new InterstitialAd(adUnitIdInterstitial);
        // A failed load ends the wait in ShowInterstitial; a failed or closed ad is released.
        interstitialFailed = false;
        interstitial.OnAdFailedToLoad += (sender, args) => { interstitialFailed = true; interstitial.Destroy(); };
        interstitial.OnAdClosed += (sender, args) => interstitial.Destroy();
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        return interstitial;
    }

    private IEnumerator ShowInterstitial(InterstitialAd interstitial, int delay)
    {
        yield return new WaitForSeconds(delay);
        while (!interstitial.IsLoaded() && !interstitialFailed)
        {
            yield return new WaitForSeconds(1);
        }

        // Set before Show so the rate popup countdown starts here; a failed load sets it too, so the
        // repeating loop and the rate popup go on without this ad.
        firstInterstitialIsShown = true;
        if (!interstitialFailed)
        {
            interstitial.Show();
        }
    }

    private void StopShowingInterstitialRepeatedly()
    {
        shouldStopInterstitials = true;
    }

    private IEnumerator ShowInterstitialRepeatedly(int delay)
    {
        shouldStopInterstitials = false;
        while (!shouldStopInterstitials)
    {
            yield return new WaitForSeconds(delay);

            // Nothing alternates until the first interstitial has shown; ticks before that are
            // skipped.
            if (firstInterstitialIsShown)
        {
            if (!admobWasShown)
            {
                    Debug.Log("Show Admob Interstitial");
                    InterstitialAd interstitial = LoadInterstitial();
                    // Waits until the AdMob ad loads and shows, or fails to load, so the next
                    // 15-second wait starts after it.
                    yield return StartCoroutine(ShowInterstitial(interstitial, 0));
                    admobWasShown = true;
            }
            else
            {
                    Debug.Log("Show Chartboost Interstitial");
                    Chartboost.showInterstitial(CBLocation.Default);
                    admobWasShown = false;
                }
            }
        }
    }
}
