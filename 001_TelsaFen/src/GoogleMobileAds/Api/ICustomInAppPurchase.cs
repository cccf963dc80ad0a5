namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A custom in-app purchase that should be processed by
    /// <see cref="ICustomInAppPurchaseProcessor.ProcessInAppPurchase(ICustomInAppPurchase)"/>.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product identifier.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution.
        /// </summary>
        /// <param name="resolution">Resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
