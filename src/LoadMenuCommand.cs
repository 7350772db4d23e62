/*
 * Loads the menu scene after gameplay and plays menu music. It first records which pack the levels
 * screen should show and whether the menu should open on it.
 */
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using BI.Scenes;

public class LoadMenuCommand : Command
{
    [Inject] public CurrentGameplayInfo gameplayInfo { get; set; }
    [Inject] public CurrentLevelsScreenInfo levelsInfo { get; set; }
    [Inject] public bool loadNext { get; set; }
    [Inject] public MusicManager musicManager { get; set; }

    public override void Execute()
    {
        levelsInfo.lastPackID = gameplayInfo.storyLvlIDs.first;

        // The menu reopens on the played story pack. With loadNext, story modes move to the next
        // pack and endless advances its level ID. Story play reopens on the levels screen, and
        // endless reopens on the main menu.
        switch (gameplayInfo.mode)
        {
            default:
                if (loadNext) levelsInfo.lastPackID++;
                levelsInfo.levelsLoaded = true;
                break;
            case GameplayMode.Endless:
                if (loadNext) gameplayInfo.endlessLvlID++;
                levelsInfo.levelsLoaded = false;
                break;
        }

        SceneController.LoadScene("Menu", LoadSceneMode.Single);
        musicManager.PlayMenuMusic();
    }
}
