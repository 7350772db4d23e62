/// <summary>
/// What WindowFactory.CreateResultWindow needs to know about a finished level.
/// </summary>
public class LevelCompletedData
{
    public GameplayMode mode;
    public int packID;
    public int levelID;

    /// <summary>
    /// (stars collected, stars on the level).
    /// </summary>
    public Tuple<int, int> stars;

    public bool solvedFirstTime;
}
