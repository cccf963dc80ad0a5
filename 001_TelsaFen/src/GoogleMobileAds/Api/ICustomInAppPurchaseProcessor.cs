namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Delegate interface invoked when a in-app purchase event is received from the client.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Invoked when the user has triggered an in-app purchase. App should consume
        /// purchase based on product id.  Once purchase is consumed
        /// <see cref="ICustomInAppPurchase.RecordResolution(PurchaseResolutionType)"/> needs to be invoked to record
        /// that the purchase has been succesfully consumed.
        /// if the purchase was not successful
        /// then RecordResolution should be called with PurchaseResolutionType.Failure
        /// if the purchase was cancelled then RecordResolution should be called with
        /// PurchaseResolutionType.Cancelled
        /// </summary>
        /// <param name="purchase">Product id.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
