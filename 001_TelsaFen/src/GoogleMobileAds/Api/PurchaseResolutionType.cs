namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Resolution types that can be provided after processing an in-app purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// Failure state.
        /// </summary>
        Failure,

        /// <summary>
        /// Success state.
        /// </summary>
        Success,

        /// <summary>
        /// Purchase cancelled state.
        /// </summary>
        Cancelled,

        /// <summary>
        /// Product not valid state.
        /// </summary>
        InvalidProduct
    }
}
