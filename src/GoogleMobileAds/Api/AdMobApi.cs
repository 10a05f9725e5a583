namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;
    using UnityEngine;

    // The position at which a banner ad is shown.
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    // Provides constants relating to gender.
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }

    // IInAppPurchaseResult interface for a user's finished in-app purchases.
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Completes the purchase with the store once the product is granted.
        /// </summary>
        void FinishPurchase();
        string ProductId { get; }
    }

    // IInAppPurchaseHandler is a public interface to receive success and failure in-app purchase
    // events.
    public interface IInAppPurchaseHandler
    {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);
        /// <summary>
        /// Return false to reject a purchase of this SKU before it starts.
        /// </summary>
        bool IsValidPurchase(string sku);
        /// <summary>
        /// Android public key used to check purchase signatures.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
