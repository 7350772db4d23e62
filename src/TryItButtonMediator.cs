/*
 * Starts a demo of a pack's first level from a button.
 */
using strange.extensions.mediation.impl;

public class TryItButtonMediator : ButtonMediator<TryItButton> {

    [Inject]
    public CurrentGameplayInfo currentGameplayInfo { get; set; }

    [Inject]
    public LoadStoryGameplaySignal loadGameplay { get; set; }

    protected override void OnClick() {
        // Both fields are set before the dispatch, so the load sees this pack and level 0.
        currentGameplayInfo.demoMode = true;
        currentGameplayInfo.storyLvlIDs = new Tuple<int, int>(view.packID, 0);
        loadGameplay.Dispatch();
    }
}
