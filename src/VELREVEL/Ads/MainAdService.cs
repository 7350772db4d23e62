/*
 * Puts a list of ad services behind one IAdService. Initialize passes the parameters to every
 * service and subscribes to each service's events, which are raised again through this object's
 * own callbacks. Interstitial ads are throttled: ShowAd and isAdReady refuse until more than
 * adShowRate seconds have passed since the last shown ad or since Initialize. After that they use
 * the first ready service in list order. Rewarded videos also take the first ready service, but
 * without throttling. OnDestroy removes the handlers that Initialize added.
 */
namespace VELREVEL.Ads {
    using UnityEngine;
    using System.Collections.Generic;
    using UnityEngine.Events;

    public class MainAdService : IAdService {

        public UnityAction OnRewardedFinish { get; set; }
        public UnityAction OnAdClose { get; set; }
        public UnityAction OnAdShow { get; set; }

        private List<IAdService> services;
        /// <summary>
        /// Minimum gap in seconds between interstitial ads. It is measured with
        /// Time.realtimeSinceStartup, so Time.timeScale has no effect on it.
        /// </summary>
        public float adShowRate = 90f;
        private float lastAdShowTime;

        public MainAdService(List<IAdService> serviceList) {
            services = serviceList;
        }

        public void Initialize(string[] parameters) {
            // Starting the window here holds back the first ad as well. With adShowRate 90 and
            // Initialize at t=10, ShowAd at t=100 gives 90 <= 90 and returns false; at t=100.5 it
            // goes ahead.
            this.lastAdShowTime = Time.realtimeSinceStartup;
            for (int i = 0; i < services.Count; i++) {
                services[i].Initialize(parameters);
                services[i].OnRewardedFinish += RewardedFinished;
                services[i].OnAdClose += AdClosed;
                services[i].OnAdShow += AdShown;
            }
        }

        public bool ShowAd() {
            if (Time.realtimeSinceStartup - lastAdShowTime <= adShowRate) {
                return false;
            }

            for (int i = 0; i < services.Count; i++) {
                if (services[i].isAdReady) {
                    Debug.Log("[VELREVEL.MainAdService] Ad from service " + services[i].GetType() + " shown");
                    // The timestamp is set before the service's ShowAd call, so the window
                    // restarts even if that call returns false.
                    lastAdShowTime = Time.realtimeSinceStartup;
                    // Only the first ready service is tried; a false result here does not fall
                    // through to later services.
                    return services[i].ShowAd();
                }
            }

            return false;
        }

        public bool ShowRewardedVideo() {
            for (int i = 0; i < services.Count; i++) {
                if (services[i].isRewardedVideoReady) {
                    return services[i].ShowRewardedVideo();
                }
            }

            return false;
        }

        public void HideRewardedVideo() {
            for (int i = 0; i < services.Count; i++) {
                services[i].HideRewardedVideo();
            }
        }

        public bool isAdReady {
            get {
                // Same throttle test as ShowAd, so a true result here matches what ShowAd would
                // attempt.
                if (Time.realtimeSinceStartup - lastAdShowTime <= adShowRate) {
                    return false;
                }

                for (int i = 0; i < services.Count; i++) {
                    if (services[i].isAdReady) {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool isRewardedVideoReady {
            get {
                for (int i = 0; i < services.Count; i++) {
                    if (services[i].isRewardedVideoReady) {
                        return true;
                    }
                }

                return false;
            }
        }

        public void RewardedFinished() {
            if (OnRewardedFinish != null) {
                OnRewardedFinish();
            }
        }

        public void AdClosed() {
            if (OnAdClose != null) {
                OnAdClose();
            }
        }

        public void AdShown() {
            if (OnAdShow != null) {
                OnAdShow();
            }
        }
        /// <summary>
        /// This class is not a MonoBehaviour, so Unity does not call this. The owner has to call
        /// it, or the services keep references to these handlers.
        /// </summary>
        public void OnDestroy() {
            for (int i = 0; i < services.Count; i++) {
                services[i].OnAdClose -= AdClosed;
                services[i].OnRewardedFinish -= RewardedFinished;
                services[i].OnAdShow -= AdShown;
            }
        }
    }
}
