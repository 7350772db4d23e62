/// <summary>
/// Story progression: solutions solved, and what a win unlocks.
/// </summary>
public class ProgressionController
{
    public const int ENDLESS_PACK = 3;
    public const int ENDLESS_LEVELS_TO_UNLOCK = 22;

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

    /// <summary>
    /// Records the solution of that star count as solved, opens the next level and raises the
    /// pack's max level to the levels passed.
    /// </summary>
    public LevelCompletedData RecordWin(int packID, int levelID, Tuple<int, int> stars)
    {
        bool[] solutions = playerSave.GetStoryLevel(packID, levelID);
        bool solvedFirstTime = !solutions[stars.first];
        solutions[stars.first] = true;
        playerSave.SetStoryLevel(packID, levelID, solutions);

        if (levelID + 1 < levelProvider.storyPacks[packID].levels.Count)
            playerSave.UnlockStoryLevel(packID, levelID + 1);
        if (playerSave.GetMaxStoryLevelID(packID) < levelID + 1)
            playerSave.SetMaxStoryLevel(packID, levelID + 1);

        return new LevelCompletedData
        {
            mode = GameplayMode.Story,
            packID = packID,
            levelID = levelID,
            stars = stars,
            solvedFirstTime = solvedFirstTime
        };
    }

    /// <summary>
    /// Opens pack packID + 1 once packID's max level reaches its levelsToUnlock; true when it opened
    /// now.
    /// </summary>
    public bool TryUnlockNextPack(int packID)
    {
        int nextPackID = packID + 1;
        if (nextPackID >= levelProvider.storyPacks.Count || playerSave.IsStoryPackUnlocked(nextPackID)
            || playerSave.GetMaxStoryLevelID(packID) < levelProvider.storyPacks[nextPackID].levelsToUnlock)
            return false;
        playerSave.UnlockStoryPack(nextPackID);
        if (playerSave.GetMaxStoryPackID() < nextPackID)
            playerSave.SetMaxStoryPack(nextPackID);
        return true;
    }

    /// <summary>
    /// Opens endless once pack 3's max level reaches 22; true when it opened now.
    /// </summary>
    public bool TryUnlockEndless()
    {
        if (playerSave.endlessUnlocked || playerSave.GetMaxStoryLevelID(ENDLESS_PACK) < ENDLESS_LEVELS_TO_UNLOCK)
            return false;
        playerSave.endlessUnlocked = true;
        return true;
    }
}
