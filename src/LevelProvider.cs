using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story packs and their levels, read from Assets/Resources/Story through Resources.Load.
/// </summary>
public class LevelProvider : Singleton<LevelProvider>
{
    public const string STORY_DIR = "Story/";
    public const int PACK_COUNT = 4;

    private List<StoryPack> mStoryPacks;
    private readonly Dictionary<string, LevelObject> levels = new Dictionary<string, LevelObject>();

    public List<StoryPack> storyPacks
    {
        get
        {
            if (mStoryPacks == null)
            {
                mStoryPacks = new List<StoryPack>();
                for (int i = 0; i < PACK_COUNT; i++)
                    mStoryPacks.Add(Resources.Load<StoryPack>(STORY_DIR + "Pack" + i));
            }
            return mStoryPacks;
        }
    }

    /// <summary>
    /// The level asset, with its packID and levelID set to where it stands.
    /// </summary>
    public LevelObject GetStoryLevel(int packID, int levelID)
    {
        string path = STORY_DIR + storyPacks[packID].levels[levelID];
        if (!levels.TryGetValue(path, out var level))
        {
            level = Resources.Load<LevelObject>(path);
            level.packID = packID;
            level.levelID = levelID;
            levels[path] = level;
        }
        return level;
    }
}
