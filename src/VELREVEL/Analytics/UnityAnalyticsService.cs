/*
 * Reports events to Unity Analytics through Analytics.CustomEvent, adding every stored user
 * property to each event as extra parameters. SetUserProperty only updates the local dictionary,
 * so a value reaches analytics with the next reported event, not at once.
 */
namespace VELREVEL.Analytics {
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Analytics;

    public class UnityAnalyticsService : IAnalyticsService {

        /// <summary>
        /// Keyed by property name. These entries are copied into every event this service sends.
        /// </summary>
        private readonly Dictionary<string, string> userProperties = new Dictionary<string, string>();

        public UnityAnalyticsService() : base() {
        }

        public void ReportEvent(string name) {
            Analytics.CustomEvent(name, new UnityAnalyticsDictionary().
                    AddUserProperties(userProperties
                    ));
        }

        public void ReportEvent(string name, string parameterName, object value) {
            Analytics.CustomEvent(name, new UnityAnalyticsDictionary()
                    .AddParameter(parameterName, value)
                    .AddUserProperties(userProperties
                    ));
        }
        public void ReportEvent(string name, AnalyticsParameter[] parameters) {
            // FromAnalyticsParameters adds entries with Dictionary.Add, so two parameters with the
            // same name in the array throw ArgumentException.
            Analytics.CustomEvent(name, UnityAnalyticsDictionary
                    .FromAnalyticsParameters(parameters)
                    .AddUserProperties(userProperties
                    ));
        }

        public void SetUserProperty(string name, string value) {
            // An existing key is overwritten rather than added, because Dictionary.Add throws on a
            // duplicate key.
            if (userProperties.ContainsKey(name)) {
                userProperties[name] = value;
            }
            else {
                userProperties.Add(name, value);
            }
        }
    }
}
