public class StoryInGameMenuMediator : InGameMenuMediator
{
    protected override void ShowWindow()
    {
        // Story's window is the level's solutions.
        VELREVEL.Windows.WindowManager.HideAll();
        windowFactory.CreateSolutions().Show();
    }
}
