/// <summary>
/// If the save has endless unlocked, it dispatches the ad attempt and then the endless load signal.
/// Otherwise it opens the endless-locked window.
/// </summary>
public class StartEndlessButtonMediator : ButtonMediator<StartEndlessButton>
{
    [Inject] public LoadEndlessGameplaySignal loadGameplay { get; set; }
    [Inject] public WindowFactory windowFactory { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }

    [Inject] public TryShowAdSignal adSignal { get; set; }

    protected override void OnClick()
    {
        if (playerSave.endlessUnlocked)
        {
            adSignal.Dispatch();
            loadGameplay.Dispatch();
            return;
        }

        ShowLockedWindow();
    }

    void ShowLockedWindow()
    {
        windowFactory.CreateEndlessLocked().Show(0.1f);
    }
}
