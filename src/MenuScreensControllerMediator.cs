/*
 * Relays the screens controller's menu and levels callbacks as signals. On registration it resets
 * the panels and opens instantly on the levels screen or the main menu, according to
 * levelsInfo.levelsLoaded.
 */
using strange.extensions.mediation.impl;

public class MenuScreensControllerMediator : Mediator
{
    [Inject] public MenuScreensController view { get; set; }
    [Inject] public CurrentLevelsScreenInfo levelsInfo { get; set; }
    [Inject] public MenuShownSignal menuShown { get; set; }
    [Inject] public LevelsShownSignal levelsShown { get; set; }

    public override void OnRegister()
    {
        view.OnMenu += OnMenu;
        view.OnLevels += OnLevels;

        // Reset gives a known layout before the instant switch below.
        view.Reset();

        if (levelsInfo.levelsLoaded)
            view.ShowLevels(false);
        else
            view.ShowMenu(false);
    }

    public override void OnRemove()
    {
        view.OnMenu -= OnMenu;
        view.OnLevels -= OnLevels;
    }

    void OnMenu()
    {
        menuShown.Dispatch();
    }

    void OnLevels()
    {
        levelsShown.Dispatch();
    }
}
