// Stand-in for the sign-in service (GooglePlayGames and UnityEngine.Social). There is no account
// here, so sign-in is refused; only a test's own call to AllowSignIn may make it accept. Its saved
// games keep data in memory and answer only while signed in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Unity's default active platform is its own, but here it starts as a Play Games platform
        /// that is a different object from Instance until Activate is called.
        /// </summary>
        public static ISocialPlatform Active { get; set; } = new GooglePlayGames.PlayGamesPlatform();

        public static ILocalUser localUser { get { return Active.localUser; } }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            private readonly PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration();

            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return configuration;
            }
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        private static bool signInAllowed;
        private bool signedIn;

        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        /// <summary>Test-only: lets the next sign-ins succeed (true) or be refused (false).</summary>
        public static void AllowSignIn(bool allowed)
        {
            signInAllowed = allowed;
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration is ignored, so saved games work once signed in whether or not
            // EnableSavedGames was called.
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            UnityEngine.Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return signedIn; } }
        public SavedGameClient SavedGame { get; } = new SavedGameClient();

        public void Authenticate(Action<bool> callback)
        {
            signedIn = signInAllowed;
            SavedGame.open = signedIn;
            callback(signedIn);
        }

        public void SignOut()
        {
            signedIn = false;
            SavedGame.open = false;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("PlayGames: score " + score + " reported to " + board);
            callback(signedIn);
        }

        public void ShowLeaderboardUI()
        {
            // This only logs, while the real call opens the leaderboard screen.
            Debug.Log("PlayGames: leaderboard shown");
        }
    }

    /// <summary>Saved games by name, kept in memory; every call fails while signed out.</summary>
    public class SavedGameClient
    {
        private static readonly Dictionary<string, string> games = new Dictionary<string, string>();
        internal bool open;

        public void Write(string name, string data, Action<bool> callback)
        {
            if (open)
                games[name] = data;
            callback(open);
        }

        public void Read(string name, Action<bool, string> callback)
        {
            games.TryGetValue(name, out var data);
            callback(open, open ? data : null);
        }
    }
}
