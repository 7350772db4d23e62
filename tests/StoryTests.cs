/*
 * Plays story levels end to end through TestGame. The tests cover opening a level from the menu,
 * swiping tiles, the sounds of a move, wins and losses, unlock windows, restart, Back and the
 * pause menu. Each test starts the game fresh and reads the result back from scene objects, open
 * window names, the save and the log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VELREVEL.Audio;
using Xunit;

public class StoryTests
{
    static Vector2 Cell(int tileID)
    {
        // Local position of the view of the tile with this ID, which tests compare against board
        // cells.
        return Object.FindObjectOfType<MapView>().GetTileByID(tileID).transform.localPosition;
    }

    [Fact]
    public void ALevelButtonLoadsTheBoardTitleAndNumber()
    {
        TestGame.Start();
        TestGame.Click("Play");

        // The title window is open first and gone after 2 s.
        TestGame.Click("Level 1-1");

        Assert.Equal("Story", Host.activeScene);
        Assert.Equal(new[] { "StoryTitle" }, TestGame.Windows());
        // The board of 1-1 has five tile views.
        Assert.Equal(5, Object.FindObjectOfType<MapView>().GetComponentsInChildren<TileAnimator>().Length);
        Assert.Equal("1-1", TestGame.Find<Text>("LevelNumber").text);
        Assert.Equal("Meadow 1", TestGame.Find<Text>("LevelTitle").text);
        Host.RunSeconds(2f);
        Assert.Empty(TestGame.Windows());
    }

    [Fact]
    public void ASwipeOnAFoxMovesItAndTheViewsFollowTheirTiles()
    {
        TestGame.Start();
        TestGame.PlayStory(0, 0);
        var moves = 0;
        Object.FindObjectOfType<GameplaySignals>().moveCompleted.AddListener(data => moves++);

        // Swiping tile 3 right completes no move, while tile 0 moving up ends at (0, 2); one of
        // the five tile views is gone after it.
        TestGame.Swipe(3, Point2D.right);
        TestGame.Swipe(0, Point2D.up);

        Assert.Equal(1, moves);
        Assert.Equal(new Vector2(0f, 2f), Cell(0));
        Assert.Equal(4, Object.FindObjectOfType<MapView>().GetComponentsInChildren<TileAnimator>().Length);
    }

    [Fact]
    public void AMovePlaysTheMoversSetOffTheTilesItHitsAndItsOwnStop()
    {
        TestGame.Start();
        TestGame.PlayStory(0, 0);
        Debug.lines.Clear();

        // Each Audio line names the clip and the object playing it: the mover's move, then the
        // star and rock it reaches, then the mover's own hit when it stops.
        TestGame.Swipe(0, Point2D.up);

        Assert.Equal(new[] { "Audio: move on Player", "Audio: star1 on Star", "Audio: hit on Rock", "Audio: hit on Player" },
            Debug.lines.Where(l => l.StartsWith("Audio:")));
    }

    [Fact]
    public void AWinRecordsTheSolutionAndShowsTheStarsWindowWhenTheLevelHasStars()
    {
        TestGame.Start();
        TestGame.PlayStory(0, 0);

        // Solving with the one-star solution sets only flag 1 for the level, marks solution 1
        // solved and sets the counter to 1/4.
        TestGame.Solve(1);
        Host.RunSeconds(3f);

        var window = Object.FindObjectOfType<StarsResultWindow>();
        Assert.Equal(new[] { "StoryStarsResult" }, TestGame.Windows());
        Assert.Equal(new[] { false, true, false, false }, TestGame.Get<IPlayerSave>().GetStoryLevel(0, 0));
        Assert.True(window.levelSolutions.solutions[1].solved);
        Assert.Equal("1/4", window.GetComponentInChildren<CurrencyCounter>().text.text);

        // With the one- and two-star solutions and not the three-star one, the view shows those.
        var level = TestGame.Get<LevelProvider>().GetStoryLevel(0, 0);
        level.solutions.two.available = true;
        // Running the setup again after marking the two-star solution available shows the view
        // with entries 0 to 2 active.
        LevelSolutionsUtils.SetupLevelSolutionsView(window.levelSolutions, TestGame.Get<IPlayerSave>(), level);
        Assert.True(window.levelSolutions.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, true, false }, window.levelSolutions.solutions.Select(s => s.gameObject.activeSelf));
    }

    [Fact]
    public void ALevelWithoutStarsShowsTheCrownAndCountsOnlyAFirstSolve()
    {
        TestGame.Start();
        TestGame.PlayStory(1, 0);
        // The first solve of this pack 1 level raises the counter to 1/3.
        TestGame.Solve(0);
        Host.RunSeconds(2f);
        Assert.Equal(new[] { "StoryCrownResult" }, TestGame.Windows());
        Assert.Equal("1/3", Object.FindObjectOfType<CurrencyCounter>().text.text);

        // A second solve shows the crown window without any counter.
        TestGame.PlayStory(1, 0);
        TestGame.Solve(0);

        Assert.Equal(new[] { "StoryCrownResult" }, TestGame.Windows());
        Assert.Null(Object.FindObjectOfType<CurrencyCounter>());
    }

    [Fact]
    public void UnlockingAPackOrEndlessShowsItsWindowOverTheResult()
    {
        TestGame.Start();
        var save = TestGame.Get<IPlayerSave>();
        TestGame.PlayStory(0, 0);
        TestGame.Solve(0);
        TestGame.PlayStory(0, 1);
        TestGame.Solve(0);
        // Finishing the second level of pack 0 unlocks pack 1, and that window lies over the
        // result.
        Assert.Equal(new[] { "LevelPackUnlocked", "StoryCrownResult" }, TestGame.Windows());
        Assert.True(save.IsStoryPackUnlocked(1));

        // The max level is raised so the threshold level of pack 3 can be played directly.
        save.SetMaxStoryLevel(3, ProgressionController.ENDLESS_LEVELS_TO_UNLOCK - 1);
        TestGame.PlayStory(3, ProgressionController.ENDLESS_LEVELS_TO_UNLOCK - 1);
        TestGame.Solve(0);
        Assert.Equal("EndlessUnlocked", TestGame.Windows()[0]);
        Assert.True(save.endlessUnlocked);
        // GotIt closes the unlock window and leaves the result open.
        TestGame.Click("GotIt");
        Assert.Equal(new[] { "StoryCrownResult" }, TestGame.Windows());
    }

    [Fact]
    public void AFoxLeavingTheBoardReloadsTheLevel()
    {
        TestGame.Start();
        TestGame.PlayStory(0, 0);

        // Tile 0 moved left leaves the board. The level reloads, timesLoaded becomes 2, tile 0 is
        // back at (0, 0) and nothing is recorded as solved.
        TestGame.Swipe(0, Point2D.left);

        Assert.Equal(2, TestGame.Get<CurrentGameplayInfo>().timesLoaded);
        Assert.Equal(new Vector2(0f, 0f), Cell(0));
        Assert.DoesNotContain(true, TestGame.Get<IPlayerSave>().GetStoryLevel(0, 0));
    }

    [Fact]
    public void RestartReloadsAndMenuReopensTheLevelsAtThatPack()
    {
        TestGame.Start();
        TestGame.PlayStory(1, 0);
        // Restart reloads the level, so timesLoaded becomes 2.
        TestGame.Click("Restart");
        Assert.Equal(2, TestGame.Get<CurrentGameplayInfo>().timesLoaded);

        // MenuButton returns to the menu on its Levels screen, scrolled to pack index 1.
        TestGame.Click("MenuButton");

        Assert.Equal("Menu", Host.activeScene);
        Assert.Equal(ScreenName.Levels, Object.FindObjectOfType<MenuScreensController>().currentScreen);
        Assert.Equal(1, Object.FindObjectOfType<ScrollRectSnap>().currentScreen);
    }

    [Fact]
    public void BackOnAResultWindowGoesToTheMenuBeforeClosingIt()
    {
        TestGame.Start();
        TestGame.PlayStory(1, 0);
        TestGame.Solve(0);

        // Back on the result window loads the menu.
        TestGame.Back();

        Assert.Equal("Menu", Host.activeScene);
    }

    [Fact]
    public void BackOpensThePauseMenuOrClosesItAndTheSoundButtonTogglesTheMasterFlag()
    {
        TestGame.Start();
        TestGame.PlayStory(0, 0);
        // The title window is given 2 s to close so that Back reaches the pause menu.
        Host.RunSeconds(2f);
        var pause = TestGame.Find<InGameMenu>("PauseMenu");

        TestGame.Back();
        Assert.True(pause.isOpen);
        TestGame.Back();
        Assert.False(pause.isOpen);

        // The Sound button turns the master flag off in both the save and the sound manager.
        TestGame.Click("Sound");
        Assert.False(TestGame.Get<IPlayerSave>().soundsEnabled);
        Assert.False(TestGame.Get<SoundManager>().soundsEnabled);
    }
}
