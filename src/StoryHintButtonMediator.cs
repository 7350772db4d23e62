/// <summary>
/// Toggles hint mode for the button's solution: off when it is on, else a hint if any remain, or
/// the buy window when none do. A solution the level does not have cannot be asked for.
/// </summary>
public class StoryHintButtonMediator : ButtonMediator<StoryHintButtonView>
{
    [Inject] public HintModel hintModel { get; set; }
    [Inject] public EnableHintModeSignal hintsSignal { get; set; }
    [Inject] public DisableHintsAnimationSignal disableHint { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }
    [Inject] public WindowFactory windowFactory { get; set; }
    [Inject] public CurrentGameplayInfo currentGameplayInfo { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();
        view.interactable = currentGameplayInfo.levelObject.GetSolution(view.stars).available;
    }

    protected override void OnClick()
    {
        if (hintModel.enabled && hintModel.mode == view.stars)
        {
            hintModel.Disable(true);
            disableHint.Dispatch();
        }
        else if (playerSave.GetHintCount() > 0)
            hintsSignal.Dispatch(view.stars);
        else
            windowFactory.CreateBuyHintsWindow().Show();
    }
}
