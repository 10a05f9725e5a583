namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    /// <summary>
    /// CreateBannerView must come before LoadAd, Show, Hide or Destroy.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        // Creates the banner with the specified AdUnit ID, size and position.
        void CreateBannerView(
                string adUnitId, AdSize adSize, AdPosition position);

        // Loads a banner ad.
        void LoadAd(AdRequest request);

        // Shows a BannerView on the screen.
        void ShowBannerView();

        // Hides a BannerView from the screen.
        void HideBannerView();

        // Destroys the BannerView.
        void DestroyBannerView();
    }
}
