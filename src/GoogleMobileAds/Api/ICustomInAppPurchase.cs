namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This class is used with CustomInAppPurchases.(As SDK unityV2) Please refer the IDefaultInAppPurchaseProcessor.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product id of the callback.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// This method is used to resolve the purchase.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }

    /// <summary>
    /// The Interface used to handle custom InApp Purchases.(As SDK unityV2)
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Method is called for processing call of the IDefaultInAppPurchaseProcessor.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// This class is used for PurchaseResolution.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Specifies that unknown product has been purchased
        /// </summary>
        Failure = 0,

        /// <summary>
        /// This method specifies that purchase is successfully completed.
        /// </summary>
        Success = 1,

        /// <summary>
        /// This method specifies that purchase is cancelled.
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// This method specifies that some invalid product has been purchased.
        /// </summary>
        InvalidProduct = 3,
    }
}
