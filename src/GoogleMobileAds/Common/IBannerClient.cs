/*
 * Declares the contract a banner ad backend fulfils: create, load, show, hide and destroy one
 * banner view. It also raises events as the ad loads, fails, opens, closes or leaves the app.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    internal interface IBannerClient
    {
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Only load failure carries its own argument type; the other events use plain EventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a BannerView object.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads a new ad.
        void LoadAd(AdRequest request);

        // Displays a BannerView.
        void ShowBannerView();

        // Hides a BannerView.
        void HideBannerView();

        // Destroys a BannerView.
        void DestroyBannerView();
    }
}
