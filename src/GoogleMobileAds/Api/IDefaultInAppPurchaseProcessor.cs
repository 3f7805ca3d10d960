namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This class is used by default InAppPurchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Gets the Public key as string of GooglePlayStore.
        /// </summary>
        string AndroidPublicKey { get; }

        /// <summary>
        /// Method is called when the purchase is successfully completed.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Method is used to check whether the purchase is valid or not.
        /// </summary>
        bool IsValidPurchase(string sku);
    }
}
