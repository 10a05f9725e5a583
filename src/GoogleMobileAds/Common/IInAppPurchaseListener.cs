namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;

    // InAppPurchaseListener interface receives in-app purchase events.
    //
    // FireOnInAppPurchaseFinished is called when an in-app purchase succeeds or fails.
    //
    // FireIsValidPurchase is called just prior to an in-app purchase to check whether
    // the purchase is valid.
    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);
        /// <summary>
        /// The result decides whether the purchase for this SKU goes ahead.
        /// </summary>
        bool FireIsValidPurchase(string sku);
    }
}
