using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays endless level CurrentGameplayInfo.endlessLvlID: level N is baked record N + 1 (records are
/// one-based). Past the last record the next seeds are searched, which takes frames, so the command
/// is retained until the level is found.
/// </summary>
public class LoadEndlessGameplayCommand : LoadGameplayCommand
{
    public const string BAKED_LEVELS = "Endless/BakedLevels";
    public const string PARAMETERS = "Endless/Parameters";

    [Inject] public MapGeneratorContainer mapGeneratorContainer { get; set; }

    public override void Execute()
    {
        var baked = Resources.Load<BakedLevelsContainer>(BAKED_LEVELS);
        var record = baked.GetLevelData(gameplayInfo.endlessLvlID + 1);
        Retain();
        mapGeneratorContainer.OnMapGenerated += OnMapGenerated;
        if (record != null)
        {
            mapGeneratorContainer.Generate(Resources.Load<MapGeneratorParameters>(PARAMETERS + record.first), record.second, false);
        }
        else
        {
            var last = baked.GetLevelData(baked.rangeTo);
            // The same level entered again comes from its own seed; only the next one searches on.
            bool again = gameplayInfo.endlessSeedLvlID == gameplayInfo.endlessLvlID;
            mapGeneratorContainer.Generate(Resources.Load<MapGeneratorParameters>(PARAMETERS + last.first),
                again ? gameplayInfo.endlessSeed : System.Math.Max(last.second, gameplayInfo.endlessSeed), !again);
        }
    }

    void OnMapGenerated(List<TileData> tiles, List<HintMoveData> hints, int seed)
    {
        mapGeneratorContainer.OnMapGenerated -= OnMapGenerated;
        gameplayInfo.endlessSeed = seed;
        gameplayInfo.endlessSeedLvlID = gameplayInfo.endlessLvlID;
        LevelObject level = LevelSerializer.Serialize(new List<TileData>(tiles));
        level.levelName = "#" + (gameplayInfo.endlessLvlID + 1);
        level.solutions.zero.hints = new List<HintMoveData>(hints);
        LoadNew(GameplayMode.Endless, level);
        Release();
    }
}
