/*
 * Sends every analytics call on to each service in the list, in list order, so one call reports to
 * all backends. The list is held by reference, so services added to or removed from it later
 * change who receives events. An exception from one service stops delivery to the services after
 * it.
 */
namespace VELREVEL.Analytics {
    using System.Collections.Generic;

    public class MainAnalyticsService : IAnalyticsService {

        private readonly List<IAnalyticsService> serviceList;

        public MainAnalyticsService(List<IAnalyticsService> serviceList) {
            this.serviceList = serviceList;
        }

        public void ReportEvent(string name) {
            for (int i = 0; i < serviceList.Count; i++) {
                serviceList[i].ReportEvent(name);
            }
        }

        public void ReportEvent(string name, string parameterName, object value) {
            for (int i = 0; i < serviceList.Count; i++) {
                serviceList[i].ReportEvent(name, parameterName, value);
            }
        }

        public void ReportEvent(string name, AnalyticsParameter[] parameters) {
            for (int i = 0; i < serviceList.Count; i++) {
                serviceList[i].ReportEvent(name, parameters);
            }
        }

        public void SetUserProperty(string name, string value) {
            for (int i = 0; i < serviceList.Count; i++) {
                serviceList[i].SetUserProperty(name, value);
            }
        }
    }
}
