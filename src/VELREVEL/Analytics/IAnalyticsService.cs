namespace VELREVEL.Analytics {

    /// <summary>
    /// One analytics backend; MainAnalyticsService fans out to a list of them.
    /// </summary>
    public interface IAnalyticsService {
        void ReportEvent(string name);
        void ReportEvent(string name, string parameterName, object value);
        void ReportEvent(string name, AnalyticsParameter[] parameters);
        void SetUserProperty(string name, string value);
    }
}
