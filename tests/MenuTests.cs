/*
 * Exercises the main menu through TestGame clicks, swipes and back presses: screen switching,
 * level pack paging, starting levels, the endless lock, settings, social sign-in, purchases,
 * cross-promotion and the back button. StartMenu starts the game and closes the window that is
 * open at start, and Screen reads the current screen from MenuScreensController. Dispatched
 * records which of the story, endless and ad signals fire, in order, so a test can tell whether a
 * click started anything. Purchases are simulated with Purchaser.SetPaid, which is reset to unpaid
 * right after each paid click.
 */
using System.Collections.Generic;
using System.Linq;
using BI.Purchaser;
using UnityEngine;
using UnityEngine.UI;
using VELREVEL.Audio;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Swipe offsets for the pack pager: LEFT moves on to the next pack and RIGHT moves back, as
    /// the paging tests show.
    /// </summary>
    static readonly Vector2 LEFT = new Vector2(-200f, 0f);
    static readonly Vector2 RIGHT = new Vector2(200f, 0f);

    /// <summary>The game started, with the cross-promotion window closed.</summary>
    static void StartMenu()
    {
        TestGame.Start();
        TestGame.Click("Close");
    }

    static ScreenName Screen()
    {
        return Object.FindObjectOfType<MenuScreensController>().currentScreen;
    }

    [Fact]
    public void ScreensSwitchAndTheMenuReopensWhereLevelsInfoSays()
    {
        StartMenu();
        Assert.Equal(ScreenName.Menu, Screen());

        TestGame.Click("Play");
        Assert.Equal(ScreenName.Levels, Screen());
        TestGame.Click("LevelsBack");
        TestGame.Click("Settings");
        Assert.Equal(ScreenName.Settings, Screen());

        // With the mode set to Story, reloading the menu through LoadMenuSignal and letting a
        // second pass opens the Levels screen instead of Settings, where the user last was.
        TestGame.Get<CurrentGameplayInfo>().mode = GameplayMode.Story;
        TestGame.Get<LoadMenuSignal>().Dispatch(false);
        Host.RunSeconds(1f);
        Assert.Equal(ScreenName.Levels, Screen());
    }

    [Fact]
    public void PagingToALockedPackShowsItsProgressAndAnOpenPackHidesIt()
    {
        StartMenu();
        TestGame.Click("Play");

        // One swipe left lands on pack 2, which is locked; its window opens, and Value shows 2
        // followed by a red 0 in brackets.
        TestGame.Swipe("Packs", LEFT);
        Assert.Equal(new[] { "LevelPackLocked" }, TestGame.Windows());
        Assert.Equal("2<color=\"red\">(0)</color>", TestGame.Find<Text>("Value").text);
        Assert.Equal("2 - Forest", TestGame.Find<Text>("PackTitle").text);

        // Two right swipes return to pack 1 with no window open.
        TestGame.Swipe("Packs", RIGHT);
        TestGame.Swipe("Packs", RIGHT);
        Assert.Empty(TestGame.Windows());
        Assert.Equal("1 - Meadow", TestGame.Find<Text>("PackTitle").text);
    }

    [Fact]
    public void PagesPastTheLastPackAreNeverLocked()
    {
        StartMenu();
        TestGame.Click("Play");

        // Six left swipes stop at page index 4, so swipes beyond the last page are ignored, and
        // that page opens no lock window.
        for (int i = 0; i < 6; i++)
            TestGame.Swipe("Packs", LEFT);

        Assert.Equal(4, Object.FindObjectOfType<ScrollRectSnap>().currentScreen);
        Assert.Equal("5 - soon?", TestGame.Find<Text>("PackTitle").text);
        Assert.Empty(TestGame.Windows());
    }

    /// <summary>
    /// Listeners are added to the signals as they are at call time, so only dispatches after this
    /// call are recorded, in the order they happen.
    /// </summary>
    static List<string> Dispatched()
    {
        var dispatched = new List<string>();
        TestGame.Get<LoadStoryGameplaySignal>().AddListener(() => dispatched.Add("story"));
        TestGame.Get<LoadEndlessGameplaySignal>().AddListener(() => dispatched.Add("endless"));
        TestGame.Get<TryShowAdSignal>().AddListener(() => dispatched.Add("ad"));
        return dispatched;
    }

    [Fact]
    public void AnOpenLevelStartsAndALockedOneDoesNot()
    {
        StartMenu();
        TestGame.Click("Play");
        var dispatched = Dispatched();
        var info = TestGame.Get<CurrentGameplayInfo>();

        // Clicking the locked level 1-2 dispatches nothing; level 1-1 dispatches story with the
        // two indexes summing to 0 and demo mode off.
        Host.Click(Host.Find("Level 1-2"));
        Assert.Empty(dispatched);
        Host.Click(Host.Find("Level 1-1"));

        Assert.Equal(new[] { "story" }, dispatched);
        Assert.Equal(0, info.storyLvlIDs.first + info.storyLvlIDs.second);
        Assert.False(info.demoMode);
    }

    [Fact]
    public void TryItPlaysTheLockedPacksFirstLevelInDemoMode()
    {
        StartMenu();
        TestGame.Click("Play");
        TestGame.Swipe("Packs", LEFT);
        var dispatched = Dispatched();

        // On the locked second pack, TryIt starts story level (1, 0) with demoMode set.
        Host.Click(Host.Find("TryIt"));

        var info = TestGame.Get<CurrentGameplayInfo>();
        Assert.Equal(new[] { "story" }, dispatched);
        Assert.True(info.demoMode);
        Assert.Equal(1, info.storyLvlIDs.first);
        Assert.Equal(0, info.storyLvlIDs.second);
    }

    [Fact]
    public void EndlessStartShowsItsLockUntilUnlockedThenAsksForAnAdAndLoads()
    {
        StartMenu();
        var dispatched = Dispatched();

        // While endless is locked, StartEndless opens EndlessLocked and the lock overlay exists.
        TestGame.Click("StartEndless");
        Assert.Equal(new[] { "EndlessLocked" }, TestGame.Windows());
        Assert.NotNull(Host.Find("EndlessLock"));
        TestGame.Click("Close");

        // Setting the save flag removes the overlay at once, and the next click asks for an ad
        // before endless loads.
        TestGame.Get<IPlayerSave>().endlessUnlocked = true;
        Assert.Null(Host.Find("EndlessLock"));
        Host.Click(Host.Find("StartEndless"));

        Assert.Equal(new[] { "ad", "endless" }, dispatched);
    }

    [Fact]
    public void CounterShowsSolvedOutOfAvailableInThePacksColour()
    {
        StartMenu();
        var counter = TestGame.Find<Text>("Counter1");

        // Pack 1's counter reads solved out of available, 0 of 4 here, in the font colour of
        // colour config 0.
        Assert.Equal("0/4", counter.text);
        Assert.Equal(TestGame.Get<ColorConfigProvider>().GetConfig(0).fontColor, counter.color);
    }

    [Fact]
    public void SettingsTogglesSetTheSaveAndTheSoundManagerAndCloudSignInFails()
    {
        StartMenu();
        TestGame.Click("Settings");
        var save = TestGame.Get<IPlayerSave>();
        var sound = TestGame.Get<SoundManager>();

        // Each toggle writes the save flag and the sound manager's mode together; turning music
        // back on sets both to true.
        TestGame.Click("Music");
        Assert.False(save.musicEnabled);
        Assert.False(sound.GetModeValue(SoundToggleMode.Music));
        TestGame.Click("SFX");
        Assert.False(save.sfxEnabled);
        Assert.False(sound.GetModeValue(SoundToggleMode.SFX));
        TestGame.Click("Music");
        Assert.True(save.musicEnabled && sound.GetModeValue(SoundToggleMode.Music));

        // Sign-in fails in the test run, so the Cloud toggle opens AuthenticationFailed.
        TestGame.Click("Cloud");
        Assert.Equal(new[] { "AuthenticationFailed" }, TestGame.Windows());
    }

    [Fact]
    public void AfterTheMasterSoundIsTurnedOffTheSettingsTogglesShowItAndTheSaveKeepsAllFlags()
    {
        TestGame.Start();
        var save = TestGame.Get<IPlayerSave>();
        TestGame.PlayStory(0, 0);
        // The in-game Sound button turns the master sound off, so both settings toggles then show
        // off.
        TestGame.Click("Sound");
        TestGame.Click("MenuButton");
        TestGame.Click("Settings");
        Assert.False(TestGame.Find<Toggle>("Music").isOn);
        Assert.False(TestGame.Find<Toggle>("SFX").isOn);

        // Turning music on also sets the master flag back on, keeps SFX off and selects the music
        // mixer snapshot.
        TestGame.Click("Music");

        Assert.True(TestGame.Find<Toggle>("Music").isOn);
        Assert.False(TestGame.Find<Toggle>("SFX").isOn);
        Assert.Equal("music", UnityEngine.Audio.AudioMixerSnapshot.current.name);
        Assert.Equal(new[] { true, false, true }, new[] { save.soundsEnabled, save.sfxEnabled, save.musicEnabled });
    }

    [Fact]
    public void LeaderboardsWithSignInRefusedShowTheFailureAndRememberToSignIn()
    {
        StartMenu();

        // A refused sign-in shows the failure window and still leaves autoAuthenticateSocial set.
        TestGame.Click("Leaderboards");

        Assert.Equal(new[] { "AuthenticationFailed" }, TestGame.Windows());
        Assert.True(TestGame.Get<IPlayerSave>().autoAuthenticateSocial);
    }

    [Fact]
    public void PurchasesUnlockOnlyWhenPaid()
    {
        StartMenu();
        var save = TestGame.Get<IPlayerSave>();
        var removeAds = TestGame.Find<Button>("RemoveAds");

        // An unpaid click changes nothing. Once the product is marked paid, a click sets noAds and
        // disables the button.
        TestGame.Click("RemoveAds");
        Assert.False(save.noAds);
        Assert.True(removeAds.interactable);
        Purchaser.SetPaid(RemoveAdsButtonMediator.PRODUCT_ID, true);
        TestGame.Click("RemoveAds");
        Purchaser.SetPaid(RemoveAdsButtonMediator.PRODUCT_ID, false);
        Assert.True(save.noAds);
        Assert.False(removeAds.interactable);

        // The same rule holds for endless, and the lock window closes once the purchase goes
        // through.
        TestGame.Click("StartEndless");
        TestGame.Click("BuyEndless");
        Assert.False(save.endlessUnlocked);
        Purchaser.SetPaid(BuyEndlessButtonMediator.PRODUCT_ID, true);
        TestGame.Click("BuyEndless");
        Purchaser.SetPaid(BuyEndlessButtonMediator.PRODUCT_ID, false);
        Assert.True(save.endlessUnlocked);
        Assert.Empty(TestGame.Windows());
    }

    [Fact]
    public void CrossPromotionShowsUntilItsLinkIsClicked()
    {
        TestGame.Start();
        // The cross-promotion window is open right after start.
        Assert.Equal(new[] { "CrossPromo" }, TestGame.Windows());

        // Clicking the link records the click in the save, logs the opened store link and closes
        // the window, which stays closed when the menu reloads.
        TestGame.Click("CrossPromoLink");

        Assert.Empty(TestGame.Windows());
        Assert.True(TestGame.Get<IPlayerSave>().GetCrossPromoClicked("com.example.crosspromo"));
        Assert.Contains("Application.OpenURL: market://details?id=com.example.crosspromo", Debug.lines);
        TestGame.Get<LoadMenuSignal>().Dispatch(false);
        Host.RunSeconds(1f);
        Assert.Empty(TestGame.Windows());
    }

    [Fact]
    public void BackClosesTheTopWindowFirstThenLeavesTheScreenThenQuits()
    {
        // The start window is left open, so the first Back only closes it and the Levels screen
        // stays. The second Back returns to Menu without quitting, and the third quits.
        TestGame.Start();
        TestGame.Click("Play");

        TestGame.Back();
        Assert.Empty(TestGame.Windows());
        Assert.Equal(ScreenName.Levels, Screen());
        TestGame.Back();
        Assert.Equal(ScreenName.Menu, Screen());
        Assert.DoesNotContain("Application.Quit", Debug.lines);
        TestGame.Back();
        Assert.Contains("Application.Quit", Debug.lines);
    }
}
