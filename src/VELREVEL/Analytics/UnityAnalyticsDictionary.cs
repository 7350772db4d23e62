namespace VELREVEL.Analytics {
    using System.Collections.Generic;

    /// <summary>
    /// Parameter map for Unity Analytics. Chained adds build up one event payload.
    /// </summary>
    class UnityAnalyticsDictionary : Dictionary<string, object> {

        public UnityAnalyticsDictionary() : base() {
        }

        public UnityAnalyticsDictionary AddParameter(string name, object value) {
            // Dictionary.Add throws on a duplicate name.
            this.Add(name, value);
            return this;
        }

        /// <summary>
        /// User properties are merged after the event parameters. An event parameter keeps its
        /// value over a property that has the same key.
        /// </summary>
        public UnityAnalyticsDictionary AddUserProperties(Dictionary<string, string> toMerge) {
            foreach (string key in toMerge.Keys) {
                if (!this.ContainsKey(key)) {
                    this.AddParameter(key, toMerge[key]);
                }
            }

            return this;
        }

        public static UnityAnalyticsDictionary FromAnalyticsParameters(AnalyticsParameter[] parameters) {
            UnityAnalyticsDictionary result = new UnityAnalyticsDictionary();

            // A null array throws. An empty array gives an empty payload.
            for (int i = 0; i < parameters.Length; i++) {
                result.AddParameter(parameters[i].name, parameters[i].value);
            }

            return result;
        }
    }
}
