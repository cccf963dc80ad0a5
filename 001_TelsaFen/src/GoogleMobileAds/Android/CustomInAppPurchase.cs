/*
 * Wraps a Java purchase object for the Android ads plugin, forwarding the product id query and the
 * recorded resolution to Java methods called by name; the resolution is passed as its integer
 * value.
 */
using UnityEngine;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Android
{
    class CustomInAppPurchase : ICustomInAppPurchase
    {
        private AndroidJavaObject purchase;

        public CustomInAppPurchase(AndroidJavaObject purchase)
        {
            this.purchase = purchase;
        }

        public string ProductId {
            get {
                return purchase.Call<string>("getProductId");
            }
        }

        public void RecordResolution(PurchaseResolutionType resolution) {
            purchase.Call("recordResolution", (int) resolution);
        }
    }
}
