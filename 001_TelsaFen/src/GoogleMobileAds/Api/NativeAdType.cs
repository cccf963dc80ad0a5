/*
 * Declares the native ad formats, of which CustomTemplate is the only one.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
