// Stand-in for Google Mobile Ads (an ad service): an ad loads at once on the loop, an interstitial closes at once after Show; no network.
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public readonly List<string> TestDevices;

        private AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices;
        }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        private bool destroyed;

        /// <summary>
        /// The ad unit, size and position are ignored and no banner is shown, unlike the real
        /// BannerView, which builds a native banner view from them.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        /// <summary>
        /// The request is ignored and the load never fails, so OnAdFailedToLoad is never raised
        /// here, unlike the real SDK.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            EngineLoop.Post(() => {
                if (!destroyed && OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public void Destroy()
        {
            destroyed = true;
        }
    }

    public class InterstitialAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            EngineLoop.Post(() => {
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        /// <summary>A destroyed ad no longer shows.</summary>
        public void Destroy()
        {
            loaded = false;
        }

        /// <summary>Shows a loaded ad, which the user closes at once.</summary>
        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            EngineLoop.Post(() => {
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}
