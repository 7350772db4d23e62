/// <summary>
/// Opening the in-game menu hides all windows and then opens the endless level-switch window.
/// </summary>
public class EndlessInGameMenuMediator : InGameMenuMediator
{
    protected override void ShowWindow()
    {
        VELREVEL.Windows.WindowManager.HideAll();
        windowFactory.CreateEndlessLevelSwitch().Show(-1);
    }
}
