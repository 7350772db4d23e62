/// <summary>
/// String constants for custom analytics, grouped into categories, event names, item types and item
/// IDs so callers share one spelling. Each value equals its constant's name, but renaming a
/// constant does not change its string unless the string is edited too.
/// </summary>
public static class WTF {
    public static class Analytics {
        public static class CustomCategory {
            public const string Global = "Global";
            public const string Social = "Social";
            public const string Ads = "Ads";
            public const string Gameplay = "Gameplay";
        }
        public static class CustomEvent {
            public const string AppLoaded = "AppLoaded";
            public const string Leaderboards = "Leaderboards";
            public const string TryPack = "TryPack";
            public const string Interstitial = "Interstitial";
            public const string Rewarded = "Rewarded";
            public const string Hint = "Hint";
        }
        public static class ItemType {
            public const string Hints = "Hints";
            public const string Infinite = "Infinite";
            public const string NoAds = "NoAds";
        }
        public static class ItemID {
            public const string RewardedVideoHint = "RewardedVideoHint";
            public const string UseHint = "UseHint";
        }
    }
}
