namespace VELREVEL.Localization {
    /// <summary>
    /// One entry of LocalizationParameters.localizations.
    /// </summary>
    [System.Serializable]
    public class LocalizationData {
    }
}
