/*
 * A click starts sign-in unless the player is already signed in. Success only removes both
 * handlers. An error removes them and then opens the failure window. Removing the mediator also
 * removes them, so no handler outlives the button.
 */
using VELREVEL.Social;

public class CloudButtonMediator : ButtonMediator<CloudButton>
{
    [Inject] public SocialService socialService { get; set; }
    [Inject] public WindowFactory windowFactory { get; set; }

    /// <summary>
    /// Signs in; only the answer to this click may show the failure window.
    /// </summary>
    protected override void OnClick()
    {
        // Already signed in: no handlers are added and nothing is asked.
        if (socialService.authenticated)
            return;
        socialService.OnAuthenticateSuccess += RemoveCallbacks;
        socialService.OnAuthenticateError += OnAuthenticateError;
        socialService.Authenticate();
    }

    /// <summary>
    /// Handlers are taken off here too, so an answer that arrives after the button is gone does not
    /// reach this mediator.
    /// </summary>
    public override void OnRemove()
    {
        RemoveCallbacks();
        base.OnRemove();
    }

    void RemoveCallbacks()
    {
        socialService.OnAuthenticateSuccess -= RemoveCallbacks;
        socialService.OnAuthenticateError -= OnAuthenticateError;
    }

    void OnAuthenticateError()
    {
        RemoveCallbacks();
        windowFactory.CreateAuthenticationFailedWindow().Show();
    }
}
