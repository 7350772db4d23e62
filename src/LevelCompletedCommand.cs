/*
 * Reads the pack and level IDs first, then branches on the mode. Story records the win through
 * ProgressionController and follows the result window with any unlock windows. Endless raises the
 * saved maximum endless level. Editor matches no case and does nothing. Every window is shown
 * after RESULT_DELAY.
 */
using strange.extensions.command.impl;

/// <summary>
/// A win: the story save records it and the result window shows, then any pack or endless it
/// unlocked. A demo of a locked pack records nothing; the editor shows nothing.
/// </summary>
public class LevelCompletedCommand : Command
{
    public const float RESULT_DELAY = 0.5f;

    [Inject] public Tuple<int, int> stars { get; set; }
    [Inject] public CurrentGameplayInfo gameplayInfo { get; set; }
    [Inject] public ProgressionController progressionController { get; set; }
    [Inject] public WindowFactory windowFactory { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }

    public override void Execute()
    {
        int packID = gameplayInfo.storyLvlIDs.first;
        int levelID = gameplayInfo.storyLvlIDs.second;
        switch (gameplayInfo.mode)
        {
            case GameplayMode.Story:
                if (gameplayInfo.demoMode)
                {
                    // The demo's data carries the stars, but solvedFirstTime keeps its default of
                    // false.
                    windowFactory.CreateResultWindow(new LevelCompletedData { mode = GameplayMode.Story, packID = packID, levelID = levelID, stars = stars }).Show(RESULT_DELAY);
                    return;
                }
                // The result window shows the data that RecordWin returns.
                windowFactory.CreateResultWindow(progressionController.RecordWin(packID, levelID, stars)).Show(RESULT_DELAY);
                // The unlocked pack is packID + 1, so a win in pack 0 can open pack 1's window.
                if (progressionController.TryUnlockNextPack(packID))
                    windowFactory.CreateLevelPackUnlocked(packID + 1).Show(RESULT_DELAY);
                if (progressionController.TryUnlockEndless())
                    windowFactory.CreateEndlessUnlocked().Show(RESULT_DELAY);
                break;
            case GameplayMode.Endless:
                // The save keeps a count of levels passed. Finishing zero-based level 4 stores 5,
                // unless the save already holds more, so replaying an earlier level never lowers
                // it. At startup MainContext sets endlessLvlID from this value.
                if (playerSave.GetMaxEndlessLevelID() < gameplayInfo.endlessLvlID + 1)
                    playerSave.SetMaxEndlessLevelID(gameplayInfo.endlessLvlID + 1);
                windowFactory.CreateResultWindow(new LevelCompletedData { mode = GameplayMode.Endless, stars = stars }).Show(RESULT_DELAY);
                break;
        }
    }
}
