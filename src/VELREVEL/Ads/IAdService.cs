namespace VELREVEL.Ads {
    using UnityEngine.Events;

    /// <summary>
    /// One ad backend; MainAdService presents a list of them as one.
    /// </summary>
    public interface IAdService {
        UnityAction OnRewardedFinish { get; set; }
        UnityAction OnAdClose { get; set; }
        UnityAction OnAdShow { get; set; }
        bool isAdReady { get; }
        bool isRewardedVideoReady { get; }

        void Initialize(string[] parameters);
        bool ShowAd();
        bool ShowRewardedVideo();
        void HideRewardedVideo();
    }
}
