/// <summary>
/// Story progression: solutions solved, and what a win unlocks.
/// </summary>
public class ProgressionController
{
    [Inject] public IPlayerSave playerSave { get; set; }
    [Inject] public LevelProvider levelProvider { get; set; }

    /// <summary>
    /// (solutions solved, solutions available) over the levels of the pack.
    /// </summary>
    public Tuple<int, int> CountSolutions(int packID)
    {
        int solved = 0;
        int available = 0;
        for (int levelID = 0; levelID < levelProvider.storyPacks[packID].levels.Count; levelID++)
        {
            LevelObject level = levelProvider.GetStoryLevel(packID, levelID);
            bool[] saved = playerSave.GetStoryLevel(packID, levelID);
            for (int stars = 0; stars < 4; stars++)
            {
                if (!level.GetSolution(stars).available)
                    continue;
                available++;
                if (saved[stars])
                    solved++;
            }
        }
        return new Tuple<int, int>(solved, available);
    }
}
