namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The result of an in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product id.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Invoked when the caller has finished the purchase.
        /// </summary>
        void FinishPurchase();
    }
}
