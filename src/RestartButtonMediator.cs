/// <summary>
/// A click dispatches LoadGameplaySignal, which reloads the level being played.
/// </summary>
public class RestartButtonMediator : ButtonMediator<RestartButton>
{
    [Inject] public LoadGameplaySignal loadGameplaySignal { get; set; }

    protected override void OnClick()
    {
        loadGameplaySignal.Dispatch();
    }
}
