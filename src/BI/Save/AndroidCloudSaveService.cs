using GooglePlayGames;
using UnityEngine.Events;
using VELREVEL.Social;

namespace BI.Save
{
    /// <summary>
    /// Cloud save: the string is kept as the named saved game, which answers only while signed in.
    /// The save is not encrypted, so the key is not used.
    /// </summary>
    public class AndroidCloudSaveService : ISaveService
    {
        private readonly string savedGameName;
        private readonly SocialService socialService;

        public AndroidCloudSaveService(string savedGameName, string saveKey, SocialService socialService)
        {
            this.savedGameName = savedGameName;
            this.socialService = socialService;
        }

        public void Save(string data)
        {
            if (socialService.authenticated)
                PlayGamesPlatform.Instance.SavedGame.Write(savedGameName, data, success => { });
        }

        /// <summary>
        /// When not signed in, the saved game is read once the player signs in.
        /// </summary>
        public void Load(UnityAction<string> callback)
        {
            if (!socialService.authenticated)
            {
                UnityAction onSignIn = null;
                onSignIn = () =>
                {
                    socialService.OnAuthenticateSuccess -= onSignIn;
                    Load(callback);
                };
                socialService.OnAuthenticateSuccess += onSignIn;
                return;
            }
            PlayGamesPlatform.Instance.SavedGame.Read(savedGameName, (success, data) => callback(success ? data : null));
        }
    }
}
