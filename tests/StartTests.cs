/*
 * Tests start-up and saving. They check that starting the game lands in the menu with a
 * PlayerSave, that a new PlayerSave reads what an earlier one stored through the same services,
 * and that progress survives a restart on the same prefs file. They also check that a cloud copy
 * is loaded after sign-in on a fresh start. Further tests cover ProgressionController's unlock
 * thresholds and replay the hints of every story solution through GameplayModel.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BI.Save;
using UnityEngine;
using VELREVEL.Social;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartingMainEndsInTheMenuWithTheSaveInitialised()
    {
        TestGame.Start();

        Assert.Equal("Menu", Host.activeScene);
        Assert.NotNull(Host.Find("Main"));
        var save = TestGame.Get<IPlayerSave>();
        Assert.IsType<PlayerSave>(save);
        save.musicEnabled = false;
        // Setting a flag on the save writes it to PlayerPrefs as JSON straight away.
        Assert.Contains("\"musicEnabled\":false", PlayerPrefs.GetString("LOCAL_SAVE_KEY_PLACEHOLDER"));
        Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error"));
    }

    [Fact]
    public void SaveKeepsProgressAcrossANewSaveOverTheSameStoredString()
    {
        Host.Reset();
        // Both saves are initialised with the same local and cloud services, so the second one
        // reads what the first stored.
        var local = new PlayerPrefsService("local");
        var cloud = new AndroidCloudSaveService("game", "key", new SocialService());
        var first = new PlayerSave();
        first.Initialize(cloud, local);
        int changes = 0;
        first.OnChange += () => changes++;

        first.SetStoryLevel(1, 2, new[] { true, false, true, false });
        first.UnlockStoryPack(1);
        first.SetMaxStoryLevel(1, 3);
        first.AddHintBundle("receipt", 5);
        first.AddHintBundle("receipt", 5);
        first.UseHint("device");
        first.endlessUnlocked = true;

        var second = new PlayerSave();
        second.Initialize(cloud, local);
        // Starting from a fresh save, 5 hints from the bundle less 1 used gives 4, so the repeated
        // receipt is ignored. That is also why seven calls raise six changes.
        Assert.Equal(6, changes);
        Assert.Equal(new[] { true, false, true, false }, second.GetStoryLevel(1, 2));
        // Unlocking pack 1 also unlocks its first level.
        Assert.True(second.IsStoryPackUnlocked(1) && second.IsStoryLevelUnlocked(1, 0));
        Assert.Equal(3, second.GetMaxStoryLevelID(1));
        Assert.Equal(4, second.GetHintCount());
        Assert.True(second.endlessUnlocked);
    }

    static string NewPrefsFile()
    {
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    [Fact]
    public void TheSaveIsKeptInThePlayerPrefsFileForTheNextRun()
    {
        var prefs = NewPrefsFile();
        TestGame.Start(prefs);
        // Solving 1-1 in one run unlocks 1-2, which the next run on the same file can open from
        // the menu after the Close click.
        TestGame.PlayStory(0, 0);
        TestGame.Solve(0);

        TestGame.Start(prefs);
        File.Delete(prefs);
        TestGame.Click("Close");
        TestGame.Click("Play");
        TestGame.Click("Level 1-2");

        Assert.Equal("Story", Host.activeScene);
    }

    [Fact]
    public void EndlessGoesOnFromTheLevelTheSaveHolds()
    {
        var prefs = NewPrefsFile();
        TestGame.Start(prefs);
        // One endless level solved in the first run means the second run on the same file opens at
        // #2.
        TestGame.Get<IPlayerSave>().endlessUnlocked = true;
        TestGame.Click("Close");
        TestGame.Click("StartEndless");
        TestGame.Solve(0);

        TestGame.Start(prefs);
        File.Delete(prefs);
        TestGame.Click("Close");
        TestGame.Click("StartEndless");

        Assert.Equal("#2", TestGame.Find<UnityEngine.UI.Text>("LevelNumber").text);
    }

    [Fact]
    public void ACloudCopyFromOneDeviceIsReadAfterSignInOnAFreshOne()
    {
        // Pack 2 is unlocked in a run whose Cloud button signed in. The next run starts without it
        // and sees it only once its own Cloud sign-in has loaded the cloud copy.
        TestGame.Start();
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(true);
        TestGame.Click("Close");
        TestGame.Click("Settings");
        TestGame.Click("Cloud");
        TestGame.Get<IPlayerSave>().UnlockStoryPack(2);

        TestGame.Start();
        var save = TestGame.Get<IPlayerSave>();
        Assert.False(save.IsStoryPackUnlocked(2));
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(true);
        TestGame.Click("Close");
        TestGame.Click("Settings");
        TestGame.Click("Cloud");
        // Sign-in is refused again because the switch is static.
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(false);

        Assert.True(save.IsStoryPackUnlocked(2));
    }

    /// <summary>
    /// Resets the host and builds a ProgressionController over the given save with a fresh
    /// LevelProvider.
    /// </summary>
    static ProgressionController Progression(IPlayerSave save)
    {
        Host.Reset();
        return new ProgressionController { playerSave = save, levelProvider = new GameObject("levels").AddComponent<LevelProvider>() };
    }

    [Fact]
    public void ProgressionUnlocksTheNextPackAtItsLevelsToUnlockAndEndlessAt22InPack3()
    {
        var save = new PlayerSave();
        var progression = Progression(save);
        // Pack 1's levelsToUnlock counts wins in pack 0. One short, it does not unlock. The last
        // win is a first solve and unlocks pack 1 and the next level of pack 0, and a second try
        // returns false because the pack is already open.
        int toUnlock = progression.levelProvider.storyPacks[1].levelsToUnlock;

        for (int level = 0; level < toUnlock - 1; level++)
            progression.RecordWin(0, level, new Tuple<int, int>(0, 0));
        Assert.False(progression.TryUnlockNextPack(0));
        var data = progression.RecordWin(0, toUnlock - 1, new Tuple<int, int>(0, 0));
        Assert.True(data.solvedFirstTime);
        Assert.True(progression.TryUnlockNextPack(0));
        Assert.False(progression.TryUnlockNextPack(0));
        Assert.True(save.IsStoryLevelUnlocked(1, 0) && save.IsStoryLevelUnlocked(0, toUnlock));
        // Winning level 0 again is not a first solve.
        Assert.False(progression.RecordWin(0, 0, new Tuple<int, int>(0, 0)).solvedFirstTime);

        // 21 wins in pack index 3, levels 0 to 20, are not enough; the 22nd, level 21, unlocks
        // endless.
        for (int level = 0; level < 21; level++)
            progression.RecordWin(3, level, new Tuple<int, int>(0, 0));
        Assert.False(progression.TryUnlockEndless());
        progression.RecordWin(3, 21, new Tuple<int, int>(0, 0));
        Assert.True(progression.TryUnlockEndless());
        Assert.True(save.endlessUnlocked);
    }

    [Fact]
    public void EveryStoryLevelIsSolvedByItsHints()
    {
        Host.Reset();
        var provider = new GameObject("levels").AddComponent<LevelProvider>();
        Assert.Equal(4, provider.storyPacks.Count);
        // Pack 3 must hold at least the endless threshold of levels, or endless could never
        // unlock.
        Assert.True(provider.storyPacks[3].levels.Count >= ProgressionController.ENDLESS_LEVELS_TO_UNLOCK);
        int starLevels = 0;
        for (int pack = 0; pack < 4; pack++)
        {
            for (int level = 0; level < provider.storyPacks[pack].levels.Count; level++)
            {
                var levelObject = provider.GetStoryLevel(pack, level);
                // Star counts 0 to 3 are tried and unavailable solutions are skipped. Each
                // available one is replayed on a new model built from fresh TileData copies of the
                // level's tiles and must win with exactly that many stars.
                for (int stars = 0; stars < 4; stars++)
                {
                    if (!levelObject.GetSolution(stars).available)
                        continue;
                    var model = new GameplayModel(LevelSerializer.Deserialize(levelObject.tileData.Select(t => new TileData(t.tileType, t.position, t.additionalData)).ToList()), true);
                    int won = -1;
                    model.OnGameplayWon += (collected, max) => won = collected;
                    foreach (var hint in levelObject.GetSolution(stars).hints)
                        model.HandlePlayerMovementInput(hint.tileID, hint.direction);
                    Assert.Equal(stars, won);
                    starLevels += stars > 0 ? 1 : 0;
                }
            }
        }
        // At least one starred solution must be checked, so the test cannot pass by skipping
        // everything.
        Assert.True(starLevels > 0);
    }
}
