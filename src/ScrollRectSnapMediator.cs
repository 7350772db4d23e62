/*
 * Connects the levels page scroller to the save and the window system. It starts on the last
 * visited pack. It shows a locked-pack window when a locked story page is reached or the levels
 * screen opens on one, and otherwise hides all windows, as it also does when the main menu shows.
 * ScrollRectSnapSignal moves the scroller to the highest story pack the save reports.
 */
using strange.extensions.mediation.impl;
using VELREVEL.Windows;

public class ScrollRectSnapMediator : Mediator
{
    [Inject] public ScrollRectSnap view { get; set; }
    [Inject] public CurrentLevelsScreenInfo levelsInfo { get; set; }
    [Inject] public WindowFactory windowFactory { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }
    [Inject] public MenuShownSignal menuShown { get; set; }
    [Inject] public LevelsShownSignal levelsShown { get; set; }
    [Inject] public ScrollRectSnapSignal scrollRectSnapSignal { get; set; }

    public override void OnRegister()
    {
        menuShown.AddListener(OnMenu);
        levelsShown.AddListener(OnLevels);

        view.OnScreenChange += OnScreenChange;
        // Subscribed first, so if lastPackID differs from page 0, SnapImmediate raises
        // OnScreenChange and a locked start pack opens its window.
        view.SnapImmediate(levelsInfo.lastPackID);

        scrollRectSnapSignal.AddListener(HandleScreenChangeRequest);
    }

    public override void OnRemove()
    {
        menuShown.RemoveListener(OnMenu);
        levelsShown.RemoveListener(OnLevels);

        view.OnScreenChange -= OnScreenChange;

        scrollRectSnapSignal.RemoveListener(HandleScreenChangeRequest);
    }

    public void HandleScreenChangeRequest()
    {
        // The setter clamps, so an ID past the last page lands on the last page.
        view.currentScreen = playerSave.GetMaxStoryPackID();
    }

    void OnScreenChange(int screen)
    {
        // Only pages 0 to 3 are checked for locks; higher pages just hide windows.
        if (!playerSave.IsStoryPackUnlocked(screen) && screen <= 3)
        {
            ShowLevelPackLockedWindow(screen);
            return;
        }

        WindowManager.HideAll();
    }

    void OnMenu()
    {
        WindowManager.HideAll();
    }

    void OnLevels()
    {
        if (!playerSave.IsStoryPackUnlocked(view.currentScreen) && view.currentScreen <= 3)
            ShowLevelPackLockedWindow(view.currentScreen);
    }

    void ShowLevelPackLockedWindow(int packID)
    {
        WindowManager.HideAll();
        windowFactory.CreateLevelPackLocked(packID).Show();
    }
}
