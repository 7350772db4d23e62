/*
 * Drives the game through the TestGame and Host helpers to check endless mode, hints and
 * interstitial ads end to end. Every test first calls TestGame.Start, and most go through
 * StartEndless, which unlocks endless in the save, sets the level index and clicks through to the
 * endless board. Tests then read shared objects fetched by type from TestGame, such as
 * CurrentGameplayInfo, the player save and HintModel. They compare those with what the scene
 * shows: open window names, label texts, the hint arrow's position and its animator's last
 * trigger. The ad test advances simulated time with Host.RunSeconds and counts log lines.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELREVEL.Ads;
using Xunit;

public class EndlessHintsAdsTests
{
    /// <summary>
    /// Searches under Gameplay with inactive children included, so the arrow is still found while
    /// hidden; the tests need this to assert that activeSelf is false.
    /// </summary>
    static HintView Arrow()
    {
        return Host.Find("Gameplay").GetComponentInChildren<HintView>(true);
    }

    /// <summary>
    /// Gives the world position of a board tile by its ID. The tests compare it for exact equality
    /// with the arrow's position, so the arrow must sit exactly on the tile.
    /// </summary>
    static Vector3 TilePosition(int tileID)
    {
        return Object.FindObjectOfType<MapView>().GetTileByID(tileID).transform.position;
    }

    /// <summary>
    /// The save flag and level index are written before the clicks, so the unlock check passes and
    /// the chosen level is the one that loads. Close dismisses the window that is open after start.
    /// </summary>
    static void StartEndless(int level)
    {
        TestGame.Start();
        TestGame.Get<IPlayerSave>().endlessUnlocked = true;
        TestGame.Get<CurrentGameplayInfo>().endlessLvlID = level;
        TestGame.Click("Close");
        TestGame.Click("StartEndless");
    }

    [Fact]
    public void EndlessPlaysItsBakedLevelsInTurn()
    {
        StartEndless(0);

        Assert.Equal("Endless", Host.activeScene);
        Assert.Equal("#1", TestGame.Find<Text>("LevelNumber").text);
        TestGame.Solve(0);
        Assert.Equal(new[] { "EndlessResult" }, TestGame.Windows());
        TestGame.Click("ResultMenu");

        // Solving level 0 and leaving through the result window's menu button moves the stored
        // index on from 0 to 1, so the next start shows #2.
        Assert.Equal(1, TestGame.Get<CurrentGameplayInfo>().endlessLvlID);
        Assert.Equal(ScreenName.Menu, Object.FindObjectOfType<MenuScreensController>().currentScreen);
        TestGame.Click("StartEndless");
        Assert.Equal("#2", TestGame.Find<Text>("LevelNumber").text);
    }

    [Fact]
    public void PastTheLastBakedRecordTheNextSeedsAreSearched()
    {
        var baked = Resources.Load<BakedLevelsContainer>(LoadEndlessGameplayCommand.BAKED_LEVELS);
        // Starting at rangeTo, the last baked record, the seed actually used must be larger than
        // the second item of that record, so seeds beyond it were searched.
        StartEndless(baked.rangeTo);

        Assert.Equal("Endless", Host.activeScene);
        Assert.True(TestGame.Get<CurrentGameplayInfo>().endlessSeed > baked.GetLevelData(baked.rangeTo).second);
        TestGame.Solve(0);
        Assert.Equal(new[] { "EndlessResult" }, TestGame.Windows());
    }

    [Fact]
    public void AnEndlessLevelPastTheBakedRecordsIsTheSameBoardWhenEnteredAgain()
    {
        var baked = Resources.Load<BakedLevelsContainer>(LoadEndlessGameplayCommand.BAKED_LEVELS);
        StartEndless(baked.rangeTo);
        var info = TestGame.Get<CurrentGameplayInfo>();
        var seed = info.endlessSeed;
        // Tiles are reduced to type-and-position strings so that the two boards compare element by
        // element rather than by object identity.
        var tiles = info.levelObject.tileData.Select(t => t.tileType + "" + t.position).ToList();

        TestGame.Click("MenuButton");
        TestGame.Click("StartEndless");

        Assert.Equal("Endless", Host.activeScene);
        // The same info object is read again after re-entry; an equal seed and an equal tile list
        // show that the same board was rebuilt.
        Assert.Equal(seed, info.endlessSeed);
        Assert.Equal(tiles, info.levelObject.tileData.Select(t => t.tileType + "" + t.position));
    }

    [Fact]
    public void TheEndlessMenuWindowIsTheLevelSwitch()
    {
        StartEndless(0);

        TestGame.Click("LevelSwitch");

        Assert.Equal(new[] { "EndlessLevelSwitch" }, TestGame.Windows());
    }

    [Fact]
    public void AHintShowsTheNextMoveFollowsMatchingMovesAndHidesOnAStray()
    {
        StartEndless(0);
        var save = TestGame.Get<IPlayerSave>();
        var hints = TestGame.Get<CurrentGameplayInfo>().levelObject.solutions.zero.hints;
        // At least two hint moves are needed so that the arrow can be seen moving on after the
        // first one.
        Assert.True(hints.Count >= 2);

        // With no hints in stock, Hints opens BuyHints; watching a video grants one hint, which
        // the save and the HintCount label both show.
        TestGame.Click("Hints");
        Assert.Equal(new[] { "BuyHints" }, TestGame.Windows());
        TestGame.Click("WatchVideo");
        Assert.Equal(1, save.GetHintCount());
        Assert.Equal("1", TestGame.Find<Text>("HintCount").text);
        TestGame.Click("Close");

        // Asking now spends the hint, puts the arrow on the first hint's tile and fires the
        // animator trigger named after that move's direction.
        TestGame.Click("Hints");
        Assert.Equal(0, save.GetHintCount());
        Assert.Equal(TilePosition(hints[0].tileID), Arrow().transform.position);
        Assert.Equal(hints[0].direction.ToDirection().ToString(), Arrow().GetComponent<Animator>().lastTrigger);
        // A swipe that matches the hint keeps the arrow visible and moves it on to the second
        // hint's tile.
        TestGame.Swipe(hints[0].tileID, hints[0].direction);
        Assert.True(Arrow().gameObject.activeSelf);
        Assert.Equal(TilePosition(hints[1].tileID), Arrow().transform.position);

        // Pressing Hints while a hint is showing hides the arrow and disables HintModel.
        TestGame.Click("Hints");
        Assert.False(Arrow().gameObject.activeSelf);
        Assert.False(TestGame.Get<HintModel>().enabled);
    }

    [Fact]
    public void AskingAfterStrayingReloadsTheLevelAtTheFirstHint()
    {
        StartEndless(0);
        // One hint is granted so that the later Hints click can show an arrow.
        TestGame.Get<IPlayerSave>().AddHint("test");
        var hints = TestGame.Get<CurrentGameplayInfo>().levelObject.solutions.zero.hints;
        var tiles = TestGame.Get<CurrentGameplayInfo>().levelObject.tileData;
        // The first move, after some of the hint's moves, that strays and neither wins nor loses.
        var strays = Enumerable.Range(0, hints.Count).SelectMany(step => new[] { Point2D.up, Point2D.down, Point2D.left, Point2D.right }
            .Where(direction => direction != hints[step].direction).Select(direction => new { step, direction }));
        // Each candidate is tried on a separate model built from new TileData objects: replay the
        // first step hint moves, make the stray move, and keep the candidate only if neither the
        // won nor the lost event fired. First throws if no candidate qualifies. Candidates come
        // step by step, with three directions each, so a four-move hint list gives twelve in
        // order.
        var stray = strays.First(s =>
        {
            var model = new GameplayModel(LevelSerializer.Deserialize(tiles.Select(t => new TileData(t.tileType, t.position, t.additionalData)).ToList()), true);
            bool ended = false;
            model.OnGameplayLost += () => ended = true;
            model.OnGameplayWon += (stars, max) => ended = true;
            foreach (var hint in hints.Take(s.step))
                model.HandlePlayerMovementInput(hint.tileID, hint.direction);
            model.HandlePlayerMovementInput(hints[s.step].tileID, s.direction);
            return !ended;
        });
        // The same moves are swiped in the real game; timesLoaded stays 1, so the stray alone did
        // not reload the level.
        foreach (var hint in hints.Take(stray.step))
            TestGame.Swipe(hint.tileID, hint.direction);
        TestGame.Swipe(hints[stray.step].tileID, stray.direction);
        Assert.Equal(1, TestGame.Get<CurrentGameplayInfo>().timesLoaded);

        // Asking after straying reloads the level, counted as load 2, and the arrow starts again
        // at the first hint.
        TestGame.Click("Hints");

        Assert.Equal(2, TestGame.Get<CurrentGameplayInfo>().timesLoaded);
        Assert.True(Arrow().gameObject.activeSelf);
        Assert.Equal(TilePosition(hints[0].tileID), Arrow().transform.position);
    }

    [Fact]
    public void AfterALostMoveTheHintArrowFollowsTheMovesOfTheReloadedLevel()
    {
        TestGame.Start();
        TestGame.Get<IPlayerSave>().AddHint("test");
        TestGame.PlayStory(0, 0);
        // Swiping tile 0 down loses the first story level, which reloads it as load 2 before any
        // hint is asked for.
        TestGame.Swipe(0, Point2D.down);
        Assert.Equal(2, TestGame.Get<CurrentGameplayInfo>().timesLoaded);

        TestGame.Click("Hints");
        // Hint1 picks solutions.one; after its first move the arrow shows that solution's second
        // move on the reloaded board.
        TestGame.Click("Hint1");
        var one = TestGame.Get<CurrentGameplayInfo>().levelObject.solutions.one.hints;
        TestGame.Swipe(one[0].tileID, one[0].direction);

        Assert.True(Arrow().gameObject.activeSelf);
        Assert.Equal(TilePosition(one[1].tileID), Arrow().transform.position);
        Assert.Equal(one[1].direction.ToDirection().ToString(), Arrow().GetComponent<Animator>().lastTrigger);
    }

    [Fact]
    public void TheCallToActionRunsFromTheThirdLoad()
    {
        // The Hints button's CallToAction trigger is absent on the first load and after one
        // restart, and it fires on the second restart, the third load.
        StartEndless(0);
        Assert.NotEqual("CallToAction", TestGame.Find<Animator>("Hints").lastTrigger);

        TestGame.Click("Restart");
        Assert.NotEqual("CallToAction", TestGame.Find<Animator>("Hints").lastTrigger);
        TestGame.Click("Restart");

        Assert.Equal("CallToAction", TestGame.Find<Animator>("Hints").lastTrigger);
    }

    [Fact]
    public void StoryHintButtonsAskForTheirSolutionAndTheHintsButtonTogglesTheMenu()
    {
        TestGame.Start();
        TestGame.Get<IPlayerSave>().AddHint("test");
        TestGame.PlayStory(0, 0);
        // Hints opens the in-game HintsMenu and a second press closes it. Hint1 sets HintModel's
        // mode to 1 and points the arrow along the first move of solutions.one, after which Hint2
        // is not interactable.
        var menu = TestGame.Find<InGameMenu>("HintsMenu");
        TestGame.Click("Hints");
        Assert.True(menu.isOpen);

        TestGame.Click("Hint1");

        var one = TestGame.Get<CurrentGameplayInfo>().levelObject.solutions.one.hints;
        Assert.Equal(1, TestGame.Get<HintModel>().mode);
        Assert.Equal(one[0].direction.ToDirection().ToString(), Arrow().GetComponent<Animator>().lastTrigger);
        Assert.False(TestGame.Find<Button>("Hint2").interactable);
        TestGame.Click("Hints");
        Assert.False(menu.isOpen);
    }

    [Fact]
    public void AdsShowBetweenLevelsAfterTheirCoolDownUnlessRemoved()
    {
        TestGame.Start();
        var tryShowAd = TestGame.Get<TryShowAdSignal>();
        // Counts only the interstitial log lines, so a refused request leaves the count unchanged.
        var shown = new System.Func<int>(() => Debug.lines.Count(l => l == "Ads: interstitial shown"));

        // At 85 seconds a request shows nothing; at 91 seconds one shows, and a second request at
        // the same moment is refused.
        Host.RunSeconds(85f);
        tryShowAd.Dispatch();
        Assert.Equal(0, shown());
        Host.RunSeconds(6f);
        tryShowAd.Dispatch();
        tryShowAd.Dispatch();
        Assert.Equal(1, shown());

        // 91 more seconds pass the cool-down again, so the unchanged count here comes from the
        // noAds flag.
        Host.RunSeconds(91f);
        TestGame.Get<IPlayerSave>().noAds = true;
        tryShowAd.Dispatch();
        Assert.Equal(1, shown());
    }
}
