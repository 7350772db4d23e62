using VELREVEL.Social;

public class CloudButtonMediator : ButtonMediator<CloudButton>
{
    [Inject] public SocialService socialService { get; set; }
    [Inject] public WindowFactory windowFactory { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();
        socialService.OnAuthenticateError += OnAuthenticateError;
    }

    public override void OnRemove()
    {
        socialService.OnAuthenticateError -= OnAuthenticateError;
        base.OnRemove();
    }

    protected override void OnClick()
    {
        socialService.Authenticate();
    }

    void OnAuthenticateError()
    {
        windowFactory.CreateAuthenticationFailedWindow().Show();
    }
}
