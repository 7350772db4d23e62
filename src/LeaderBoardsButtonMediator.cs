/*
 * Opens the leaderboard UI on click and turns on automatic social sign-in for later launches. It
 * listens for one authentication result at a time, detaching both handlers on success or error,
 * and shows an authentication-failed window on error.
 */
using VELREVEL.Social;

public class LeaderBoardsButtonMediator : ButtonMediator<LeaderboardsButton>
{
	/// <summary>
	/// Prevents double subscription when the button is clicked again before a result arrives.
	/// </summary>
	bool hasCallbacks;

	[Inject] public SocialService socialService { get; set; }

	[Inject] public IPlayerSave playerSave { get; set; }
	[Inject] public WindowFactory windowFactory { get; set; }

	protected override void OnClick()
	{
		AddCallbacks();

		socialService.ShowLeaderboardUI();
		playerSave.autoAuthenticateSocial = true;
	}

	void AddCallbacks()
	{
		if (!hasCallbacks)
		{
			socialService.OnAuthenticateSuccess += OnAuthenticateSuccess;
			socialService.OnAuthenticateError += OnAuthenticateError;
			hasCallbacks = true;
		}
	}

	void RemoveCallbacks()
	{
		if (hasCallbacks)
		{
			socialService.OnAuthenticateSuccess -= OnAuthenticateSuccess;
			socialService.OnAuthenticateError -= OnAuthenticateError;
			hasCallbacks = false;
		}
	}

	void OnAuthenticateSuccess()
	{
		RemoveCallbacks();
	}

	void OnAuthenticateError()
	{
		RemoveCallbacks();
		windowFactory.CreateAuthenticationFailedWindow().Show();
	}
}
