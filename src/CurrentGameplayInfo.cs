/// <summary>
/// The level being played, shared across scenes.
/// </summary>
public class CurrentGameplayInfo
{
    public GameplayMode mode;

    /// <summary>
    /// (packID, levelID) of the story level.
    /// </summary>
    public Tuple<int, int> storyLvlIDs = new Tuple<int, int>(0, 0);

    /// <summary>
    /// Zero-based endless level number.
    /// </summary>
    public int endlessLvlID;

    /// <summary>
    /// The seed of the last endless level generated, where a search for the next one starts.
    /// </summary>
    public int endlessSeed;

    /// <summary>
    /// The endless level that endlessSeed made.
    /// </summary>
    public int endlessSeedLvlID;

    public LevelObject editorLevelObject;

    /// <summary>
    /// The level on the board, whatever the mode.
    /// </summary>
    public LevelObject levelObject;

    /// <summary>
    /// Playing a locked pack's first level through "Try it".
    /// </summary>
    public bool demoMode;

    /// <summary>
    /// 1 when a level is first loaded, one more on each reload of it.
    /// </summary>
    public int timesLoaded;
}
