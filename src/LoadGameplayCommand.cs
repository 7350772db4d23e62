using BI.Scenes;
using strange.extensions.command.impl;
using UnityEngine.SceneManagement;

/// <summary>
/// Reloads the level being played, in its mode. The commands that load a new level derive from it.
/// </summary>
public class LoadGameplayCommand : Command
{
    public const string GAMEPLAY_SCENE = "Gameplay";

    [Inject] public CurrentGameplayInfo gameplayInfo { get; set; }
    [Inject] public HintModel hintModel { get; set; }

    public override void Execute()
    {
        gameplayInfo.timesLoaded++;
        Load();
    }

    /// <summary>
    /// Hands the level's solutions to HintModel and loads the mode's scene with the board. The
    /// editor scene stays; only its board is loaded again.
    /// </summary>
    protected void Load()
    {
        for (int stars = 0; stars < 4; stars++)
            hintModel.Populate(stars, gameplayInfo.levelObject.GetSolution(stars).hints);

        if (gameplayInfo.mode == GameplayMode.Editor)
            SceneManager.UnloadSceneAsync(GAMEPLAY_SCENE);
        else
            SceneController.LoadScene(gameplayInfo.mode.ToString(), LoadSceneMode.Single);
        SceneController.LoadScene(GAMEPLAY_SCENE, LoadSceneMode.Additive);
    }

    /// <summary>
    /// A new level: loaded once so far.
    /// </summary>
    protected void LoadNew(GameplayMode mode, LevelObject level)
    {
        gameplayInfo.mode = mode;
        gameplayInfo.levelObject = level;
        gameplayInfo.timesLoaded = 1;
        Load();
    }
}
