// Stand-ins for the ad, rating and push services (AdMob, Chartboost, Rate Box, OneSignal): not rebuilt; each keeps what it gets and prints one line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("AdMob initialized: " + appId);
    }

    public class AdSize
    {
        public int Width, Height;
        public static readonly AdSize Banner = new AdSize { Width = 320, Height = 50 };
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string unit;
        readonly AdSize size;
        readonly int x, y;

        public BannerView(string adUnitId, AdSize size, int x, int y) { unit = adUnitId; this.size = size; this.x = x; this.y = y; }
        /// <summary>
        /// Only prints in this stub; AdMob's LoadAd requests a banner and shows it on screen.
        /// </summary>
        public void LoadAd(AdRequest request) => Debug.Log($"AdMob banner {unit}: {size.Width}x{size.Height} dp at [{x}, {y}]");
        public float GetWidthInPixels() => size.Width * Screen.dpi / 160;
        public float GetHeightInPixels() => size.Height * Screen.dpi / 160;
    }

    public class InterstitialAd
    {
        readonly string unit;
        bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { unit = adUnitId; }

        /// <summary>A request without an ad unit id is invalid, so it fails to load.</summary>
        public void LoadAd(AdRequest request)
        {
            // Any non-empty id loads at once here; AdMob loads over the network and can still fail
            // for a valid id.
            if (string.IsNullOrEmpty(unit)) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs());
            else loaded = true;
        }

        public bool IsLoaded() => loaded;

        /// <summary>No one is there to watch it, so it closes as soon as it is shown.</summary>
        public void Show()
        {
            Debug.Log("AdMob interstitial shown: " + unit);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }

    public class AdFailedToLoadEventArgs : EventArgs { }
    public class CustomNativeEventArgs : EventArgs { }
}

namespace ChartboostSDK
{
    public class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public static readonly CBLocation Default = new CBLocation("Default");
        public override string ToString() => name;
    }

    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location) => Debug.Log("Chartboost interstitial shown: " + location);
    }
}

namespace PaperPlaneTools
{
    public class Alert { }

    public class RateBox
    {
        public static readonly RateBox Instance = new RateBox();
        public void Show() => Debug.Log("Rate prompt shown");
    }
}

public class OSNotificationOpenedResult { }

public static class OneSignal
{
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }
    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    static OSInFocusDisplayOption inFocus;

    public static OSInFocusDisplayOption inFocusDisplayType
    {
        get => inFocus;
        set { inFocus = value; Debug.Log("OneSignal in focus: " + value); }
    }

    public static Builder StartInit(string appId) => new Builder { appId = appId };

    public class Builder
    {
        internal string appId;
        internal NotificationOpened opened;

        public Builder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }
        /// <summary>
        /// The opened handler is only stored here and never called; OneSignal calls it when a user
        /// opens a notification.
        /// </summary>
        public void EndInit() => Debug.Log("OneSignal initialized: " + appId);
    }
}
