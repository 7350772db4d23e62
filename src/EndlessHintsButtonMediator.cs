/// <summary>
/// Connects the hint button view to hint state and save data. On register it subscribes to save
/// changes, starts a call-to-action once the level has been loaded at least the configured number
/// of times, and sets the text color and hint count. A click stops the call-to-action and then
/// picks one of three paths: it turns an active hint mode off and dispatches the disable signal, it
/// dispatches the enable signal when the save holds hints, or it opens the buy-hints window when
/// none remain. OnRemove unsubscribes from save changes.
/// </summary>
public class EndlessHintsButtonMediator : ButtonMediator<EndlessHintsButtonView>
{
    [Inject]
    public HintModel hintModel { get; set; }

    [Inject]
    public EnableHintModeSignal hintsSignal { get; set; }

    [Inject]
    public DisableHintsAnimationSignal disableHint { get; set; }

    [Inject]
    public ColorConfigProvider colorConfigProvider { get; set; }

    [Inject]
    public IPlayerSave playerSave { get; set; }

    [Inject]
    public WindowFactory windowFactory { get; set; }
    
    [Inject]
    public CurrentGameplayInfo currentGameplayInfo { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        playerSave.OnChange += OnPlayerSaveChange;

        if(currentGameplayInfo.timesLoaded >= HintsUtils.ENABLE_HINT_CALLTOACTION_RESTART_COUNT)
        {
            view.RunCallToAction(HintsUtils.HINT_CALLTOACTION_COUNT);
        }

        view.SetColor(colorConfigProvider.GetConfig().darkBgColor);
        view.SetHintsCount(playerSave.GetHintCount());
    }

    public override void OnRemove()
    {
        playerSave.OnChange -= OnPlayerSaveChange;
        base.OnRemove();
    }

    void OnPlayerSaveChange()
    {
        view.SetHintsCount(playerSave.GetHintCount());
    }

    protected override void OnClick()
    {
        view.StopCallToAction();

        if (hintModel.enabled)
        {
            hintModel.Disable(true);
            disableHint.Dispatch();
        }
        else
        {
            if (playerSave.GetHintCount() > 0)
            {
                hintsSignal.Dispatch(0);
            }
            else
            {
                windowFactory.CreateBuyHintsWindow().Show(-1);
            }
        }
    }
}
