/*
 * Signs the player into Google Play Games through Unity's Social API, reports scores and opens the
 * leaderboard UI, announcing results through UnityAction fields that are invoked only when set.
 * The constructor configures and activates Play Games, so it must run before any other call. A
 * leaderboard request made while signed out starts sign-in and finishes in OnAuthenticate.
 */
using UnityEngine;
using UnityEngine.Events;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace VELREVEL.Social
{
	public class SocialService
	{
		public UnityAction OnAuthenticateSuccess;
		public UnityAction OnSignOut;
		public UnityAction OnReportScoreSuccess;
		public UnityAction OnAuthenticateError;
		/// <summary>
		/// Set only when ShowLeaderboardUI finds the user signed out; OnAuthenticate clears it
		/// after any result, so a failed sign-in drops the request.
		/// </summary>
		private bool leaderboardAfterAuth = false;
		private string leaderboardID;

		public SocialService()
		{
			Debug.Log("[BI.SocialService.SocialService] Constructor");
				PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.
					Builder().EnableSavedGames().Build();
				PlayGamesPlatform.InitializeInstance(config);
				PlayGamesPlatform.Activate();
		}

		public void Authenticate()
		{
			Debug.Log("[BI.SocialService.SocialService] Authenticate(), authenticated: " + authenticated);
			// Skipped when already signed in, so OnAuthenticate runs only for a real sign-in
			// attempt.
			if(!authenticated)
			{
				UnityEngine.Social.localUser.Authenticate(OnAuthenticate);
			}
		}

		public void SignOutPlayGames()
		{
			Debug.Log("[BI.SocialService.SocialService] SignOutPlayGames()");
			if(PlayGamesPlatform.Instance != null && authenticated)
			{
				PlayGamesPlatform.Instance.SignOut();

				if(OnSignOut != null)
					OnSignOut();
			}
		}

		public void ReportScore(long score, string leaderboardID)
		{
			Debug.Log("[BI.SocialService.SocialService] ReportScore(), authenticated: " + authenticated);
			// Scores sent while signed out are dropped with no callback.
			if(authenticated)
			{
				UnityEngine.Social.Active.ReportScore(score, leaderboardID, OnReportScore);
			}
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("[BI.SocialService.SocialService] ShowLeaderboardUI(), authenticated: " + authenticated);
			if(authenticated)
			{
				UnityEngine.Social.Active.ShowLeaderboardUI();
			}
			else
			{
				leaderboardAfterAuth = true;
				Authenticate();
			}
		}

		private void OnAuthenticate(bool success)
		{
			Debug.Log("[BI.SocialService.SocialService] OnAuthenticate(" + success + ")");
			if(success)
			{
				if(OnAuthenticateSuccess != null)
					OnAuthenticateSuccess();

				if(leaderboardAfterAuth)
				{
					// authenticated is now true, so this shows the UI directly rather than calling
					// Authenticate again.
					ShowLeaderboardUI();
				}
			}
			else
			{
				if(OnAuthenticateError != null)
					OnAuthenticateError();
			}

			leaderboardAfterAuth = false;
		}

		private void OnReportScore(bool success)
		{
			Debug.Log("[BI.SocialService.SocialService] OnReportScore(" + success + ")");
			if(success)
			{
				if(OnReportScoreSuccess != null)
					OnReportScoreSuccess();
			}
		}

		public bool authenticated
		{
			get
			{
				return UnityEngine.Social.localUser.authenticated;
			}
		}
	}
}
