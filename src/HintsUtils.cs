/// <summary>
/// Two hint tuning counts, each set to three, kept as constants.
/// </summary>
public static class HintsUtils {
    public const int ENABLE_HINT_CALLTOACTION_RESTART_COUNT = 3;
    public const int HINT_CALLTOACTION_COUNT = 3;
}
