namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Default in-app purchase processor that is created if the ad format doesn't support custom
    /// in-app purchases. <see cref="IInAppPurchaseResult.FinishPurchase"/> needs to be invoked
    /// to finish the purchase.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
       /// <summary>
       /// Called with the result of a completed purchase.
       /// </summary>
       void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

       /// <summary>
       /// Checks whether the given SKU is accepted as a purchase.
       /// </summary>
       bool IsValidPurchase(string sku);

       string AndroidPublicKey { get; }
    }
}
