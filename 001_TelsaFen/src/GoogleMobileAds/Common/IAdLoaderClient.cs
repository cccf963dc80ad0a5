/*
 * Contract for an ad loader: LoadAd starts a request, and the outcome arrives through either the
 * failure event or the custom native template event.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    using System;

    internal interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}
