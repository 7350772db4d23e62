/*
 * Holds one named analytics value; arrays of these feed multi-parameter event reports.
 */
namespace VELREVEL.Analytics {

    public struct AnalyticsParameter {

        public string name;
        public object value;

        public AnalyticsParameter(string name, object value) {
            this.name = name;
            this.value = value;
        }
    }
}
