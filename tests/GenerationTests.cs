/*
 * Checks level generation and checking: the consistency verifier, the weighted randomizer,
 * MapGenerator's seeded output, the component that searches seeds across frames, and the
 * baked-level tester. Plain classes are called directly. The container and the tester are built
 * inside Host.Build after Host.Reset and driven with Host.RunFrames. Wins replays generated hints
 * on a GameplayModel, and SetField fills the tester's fields by reflection. Level and T come from
 * PuzzleRulesTests through the static using.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static PuzzleRulesTests;

public class GenerationTests
{
    /// <summary>
    /// Walks from the runtime type up through its base types until one declares the field, public
    /// or not, and then sets it on target. The walk is needed because GetField on a derived type
    /// does not return its base types' private fields. If no type declares the name, the loop
    /// reaches object's null base type and throws NullReferenceException.
    /// </summary>
    internal static void SetField(object target, string name, object value)
    {
        var type = target.GetType();
        while (type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public) == null)
            type = type.BaseType;
        type.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }

    static MapGeneratorParameters Parameters()
    {
        return Resources.Load<MapGeneratorParameters>("Endless/Parameters0");
    }

    /// <summary>
    /// Replays the hints in order on a new model and reports whether the won event fired at any
    /// point; a loss does not stop the replay.
    /// </summary>
    static bool Wins(List<TileData> tiles, List<HintMoveData> hints)
    {
        var model = new GameplayModel(LevelSerializer.Deserialize(tiles), true);
        bool won = false;
        model.OnGameplayWon += (stars, max) => won = true;
        foreach (var hint in hints)
            model.HandlePlayerMovementInput(hint.tileID, hint.direction);
        return won;
    }

    [Fact]
    public void VerifierThrowsOnATeleportCountOtherThanNoneOrTwo()
    {
        // Three teleports make Verify throw with exactly that message; two teleports pass and
        // return true.
        var three = Level(T(TileType.Teleport, 0, 0), T(TileType.Teleport, 1, 1), T(TileType.Teleport, 2, 3));

        var error = Assert.Throws<Exception>(() => LevelConsistencyVeryfier.Verify(three));
        Assert.Equal("Only 0 or 2 teleport tile allowed!", error.Message);
        Assert.True(LevelConsistencyVeryfier.Verify(Level(T(TileType.Teleport, 0, 0), T(TileType.Teleport, 1, 1))));
    }

    [Fact]
    public void VerifierWarnsOfRiskyLayouts()
    {
        // The log is cleared first so the counts see only this call's warnings.
        Debug.lines.Clear();

        // Teleports at (0,0) and (0,4) share column 0, which gives one warning. Arrows at (1,2)
        // pointing right and at (4,2) pointing left face each other in row 2, and that warning is
        // logged twice.
        LevelConsistencyVeryfier.Verify(Level(T(TileType.Teleport, 0, 0), T(TileType.Teleport, 0, 4),
            T(TileType.Direction, 1, 2, 1, 0), T(TileType.Direction, 4, 2, -1, 0)));

        Assert.Single(Debug.lines, l => l.Contains("Teleport tiles in one row or column"));
        Assert.Equal(2, Debug.lines.Count(l => l.Contains("Opposite direction tiles")));
    }

    [Fact]
    public void RandomizerPicksByPriorityUnderEachCapAndDropsThePickedPriority()
    {
        // Fixing Unity's random seed makes the six picks repeatable.
        UnityEngine.Random.InitState(1);
        var randomizer = new ModularRandomizer<TileType>();
        randomizer.Add(TileType.Immovable, 2, 1f, 0f);
        randomizer.Add(TileType.Tunnel, 10, 1f, 1f);
        randomizer.Add(TileType.Teleport, 10, 0f, 0f);
        randomizer.Initialize();

        // Over six draws, Immovable comes up twice, matching its second argument, and Tunnel comes
        // up once despite its 10. Teleport, with both weights zero, never comes up, and the
        // remaining three draws return TileType.None.
        var picks = Enumerable.Range(0, 6).Select(i => randomizer.GetRandom()).ToList();

        Assert.Equal(2, picks.Count(p => p == TileType.Immovable));
        Assert.Equal(1, picks.Count(p => p == TileType.Tunnel));
        Assert.Equal(3, picks.Count(p => p == TileType.None));
    }

    [Fact]
    public void GeneratorGivesTheSameLevelForASeedAndItsHintsWin()
    {
        var generator = new MapGenerator { GeneralParameters = Parameters() };

        // The hints are rebuilt as new TileData before Wins replays them; Generate(2) called twice
        // giving equal boards shows the output depends only on the seed.
        var first = generator.Generate(2);
        var tiles = first.first.Select(t => new TileData(t.tileType, t.position, t.additionalData)).ToList();
        var hints = first.second.ToList();
        var again = generator.Generate(2);

        Assert.Equal(tiles.Select(t => t.tileType + "" + t.position), again.first.Select(t => t.tileType + "" + t.position));
        Assert.NotEmpty(hints);
        Assert.True(Wins(tiles, hints));

        // Seed 0's level is moved to the origin; each teleport's data is still its partner's cell.
        var teleports = generator.Generate(0).first.Where(t => t.tileType == TileType.Teleport).ToList();
        Assert.Equal(teleports[1].position, teleports[0].additionalData);
        Assert.Equal(teleports[0].position, teleports[1].additionalData);
    }

    [Fact]
    public void GeneratorGivesALevelOrNullWhenTheObstacleRandomizerRunsOut()
    {
        var generator = new MapGenerator { GeneralParameters = Parameters() };

        // Seed 1080 draws an obstacle after Parameters0's 10 Immovable and 1 Tunnel are spent.
        var level = generator.Generate(1080);

        // Either outcome passes, but a returned level fails the test if it holds any None tile.
        Assert.True(level == null || level.first.All(t => t.tileType != TileType.None));
    }

    [Fact]
    public void ContainerHandsOnTheSeedsLevelAtOnceOrSearchesTheNextSeedsAcrossFrames()
    {
        Host.Reset();
        MapGeneratorContainer container = null;
        // The container is created inside Host.Build and the listener is subscribed before any
        // call, so every reported seed is caught.
        Host.Build(() => container = new GameObject("generator").AddComponent<MapGeneratorContainer>());
        var seeds = new List<int>();
        container.OnMapGenerated += (tiles, hints, seed) => seeds.Add(seed);
        container.iterationsInFrame = 2;

        // With false, seed 2's level is reported at once; with true, nothing arrives until frames
        // run.
        container.Generate(Parameters(), 2, false);
        container.Generate(Parameters(), 2, true);
        Assert.Equal(new List<int> { 2 }, seeds);
        Host.RunFrames(3);

        // After three frames at two iterations each, the search has reported seed 6.
        Assert.Equal(new List<int> { 2, 6 }, seeds);
    }

    [Fact]
    public void ContainerThrowsWhenNoSeedWithinMaxTrialsWorks()
    {
        Host.Reset();
        MapGeneratorContainer container = null;
        Host.Build(() => container = new GameObject("generator").AddComponent<MapGeneratorContainer>());
        var parameters = Parameters();
        // A step minimum of 100 is set so that seeds are rejected. With five trials allowed and
        // two tried per frame, the limit is passed within the five frames run, and the exception
        // surfaces from RunFrames.
        parameters.minStepNumber = 100;
        parameters.maxTrials = 5;
        container.iterationsInFrame = 2;

        container.Generate(parameters, 0, true);

        var error = Assert.Throws<Exception>(() => Host.RunFrames(5));
        Assert.Equal("Maximum trial number exceeded!", error.Message);
    }

    /// <summary>
    /// Resets the host and builds the tester, setting its levelsContainer and generatorParameters
    /// inside the same build step, before any frame runs on it.
    /// </summary>
    static BakedLevelsTester Tester(BakedLevelsContainer levels)
    {
        Host.Reset();
        BakedLevelsTester tester = null;
        Host.Build(() =>
        {
            tester = new GameObject("tester").AddComponent<BakedLevelsTester>();
            SetField(tester, "levelsContainer", levels);
            SetField(tester, "generatorParameters", new List<MapGeneratorParameters> { Parameters() });
        });
        return tester;
    }

    [Fact]
    public void BakedLevelsTesterReplaysEveryBakedLevel()
    {
        var levels = Resources.Load<BakedLevelsContainer>("Endless/BakedLevels");
        Tester(levels);
        Debug.lines.Clear();

        // Runs two frames for each level in the inclusive range; for example, a range of 0 to 9
        // gets 20 frames.
        Host.RunFrames(2 * (levels.rangeTo - levels.rangeFrom + 1));

        Assert.Contains("Level " + levels.rangeTo + " correct, moving on..", Debug.lines);
        Assert.Equal("Finished! Everything is OK!", Debug.lines.Last());
    }

    [Fact]
    public void BakedLevelsTesterThrowsOnALevelThatDoesNotWin()
    {
        var levels = Resources.Load<BakedLevelsContainer>("Endless/BakedLevels");
        Tester(levels);
        // A player at (0,0) with a goal at (2,2) and no hints cannot win. Reporting it through the
        // container makes the tester throw, naming rangeFrom, the level it is checking first.
        var unsolved = Level(T(TileType.Player, 0, 0), T(TileType.Objective, 2, 2));

        var error = Assert.Throws<Exception>(() => MapGeneratorContainer.GetInstance().OnMapGenerated(unsolved, new List<HintMoveData>(), 0));
        Assert.Equal("LEVEL " + levels.rangeFrom + " NOT CORRECT!", error.Message);
    }
}
