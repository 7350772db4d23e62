/// <summary>
/// Holds the app keys and ad unit or game IDs for three ad services as compile-time constants, one
/// per service and platform.
/// </summary>
public static class AdServicesConstants {
    public const string APPODEAL_KEY_ANDROID = "YOUR_APPODEAL_ANDROID_APP_KEY";
    public const string APPODEAL_KEY_IOS = "YOUR_APPODEAL_IOS_APP_KEY";
    public const string ADMOB_KEY_ANDROID = "YOUR_ADMOB_ANDROID_AD_UNIT_ID";
    public const string ADMOB_KEY_IOS = "";
    public const string UNITY_KEY_ANDROID = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    public const string UNITY_KEY_IOS = "YOUR_UNITY_ADS_IOS_GAME_ID";
}
