/// <summary>
/// Holds the app identifier for Unity Ads and the default banner and interstitial unit identifiers
/// for Google Mobile Ads.
/// </summary>
public static class AdsDefines
{
    public const string UnityAdsAppId = "YOUR_UNITY_ADS_APP_ID";
    public const string GoogleAdsDefaultUnitId       = "YOUR_GOOGLE_ADS_UNIT_ID";
    public const string GoogleAdsDefaultIntUnitId = "YOUR_GOOGLE_ADS_INTERSTITIAL_UNIT_ID";
}
