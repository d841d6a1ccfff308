namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Implemented by the app. It receives finished purchases, approves or rejects each SKU
    /// request, and supplies the Android public key used for verification.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Called when an InAppPurchase finishes.
        /// </summary>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Returns true if a purchase request for the SKU is a valid purchase.
        /// Usualy this involves verifying with a server that a UI button was
        /// pushed, preventing fraudulent purchase requests.
        /// </summary>
        /// <returns><c>true</c>, if valid purchase for a SKU, <c>false</c> otherwise.</returns>
        /// <param name="sku">SKU.</param>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Returns the value of the android public key. Used for verifying in app purchases.
        /// </summary>
        string AndroidPublicKey { get; }
    }

    /// <summary>
    /// Passed to OnInAppPurchaseFinished. FinishPurchase completes the purchase with the store for
    /// ProductId.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Short hand for calling on the store to finish a purchase.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        /// Returns the product id / SKU of the intended purchase.
        /// </summary>
        string ProductId { get; }
    }
}
