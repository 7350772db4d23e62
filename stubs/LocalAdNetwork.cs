// Stand-in for the ad networks behind the keys in AdServicesConstants (not rebuilt): always ready;
// showing logs, then raises OnAdShow and OnAdClose (a rewarded video raises OnRewardedFinish too).
using UnityEngine;
using UnityEngine.Events;

namespace VELREVEL.Ads
{
    public class LocalAdNetwork : IAdService
    {
        public UnityAction OnRewardedFinish { get; set; }
        public UnityAction OnAdClose { get; set; }
        public UnityAction OnAdShow { get; set; }

        public bool isAdReady { get { return true; } }
        public bool isRewardedVideoReady { get { return true; } }

        public void Initialize(string[] parameters)
        {
            Debug.Log("Ads: initialized");
        }

        public bool ShowAd()
        {
            Debug.Log("Ads: interstitial shown");
            OnAdShow?.Invoke();
            OnAdClose?.Invoke();
            return true;
        }

        public bool ShowRewardedVideo()
        {
            Debug.Log("Ads: rewarded video shown");
            OnAdShow?.Invoke();
            OnRewardedFinish?.Invoke();
            OnAdClose?.Invoke();
            return true;
        }

        public void HideRewardedVideo() { }
    }
}
