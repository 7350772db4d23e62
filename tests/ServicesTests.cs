/*
 * Tests for the social, analytics and sound services, the audio and animation components, several
 * UI helpers and the colour and string utilities. Each test drives these through Host, which
 * builds objects, runs frames or seconds of game time and simulates clicks. Results are read back
 * from Debug.lines, from what an AudioSource last played, or from component state. SetField,
 * imported from GenerationTests, wires in the values a component's serialized fields would hold.
 * Most tests begin with Host.Reset and Debug.lines.Clear because that state is static and shared
 * between tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using VELREVEL.Analytics;
using VELREVEL.Animation;
using VELREVEL.Audio;
using VELREVEL.Social;
using Xunit;
using static GenerationTests;

public class ServicesTests
{
    /// <summary>
    /// Pure red, used as a tint target and in the hex round trip, so expected colours can be
    /// written as a Color.Lerp towards it.
    /// </summary>
    static readonly Color Red = new Color(1f, 0f, 0f);

    [Fact]
    public void SocialServiceWithSignInRefusedRaisesTheErrorAndDropsScores()
    {
        Host.Reset();
        Debug.lines.Clear();
        // Sign-in refusal is a static switch on the platform, so it has to be set before the
        // service tries to authenticate.
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(false);
        var social = new SocialService();
        int errors = 0, scores = 0;
        social.OnAuthenticateError += () => errors++;
        social.OnReportScoreSuccess += () => scores++;

        // Of these three calls made while sign-in is refused, the test expects exactly two error
        // events and no score event. No PlayGames: line may appear, so none of the refused calls
        // reaches the platform's logging.
        social.Authenticate();
        social.ShowLeaderboardUI();
        social.ReportScore(10, SocialID.LEADERBOARD);
        Assert.Equal(2, errors);
        Assert.Equal(0, scores);
        Assert.DoesNotContain(Debug.lines, l => l.StartsWith("PlayGames:"));

        // The refused leaderboard request is forgotten: a later sign-in opens nothing.
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(true);
        // Sign-in is allowed only around this Authenticate and refused again straight after, since
        // the switch is static and outlives the test.
        social.Authenticate();
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(false);
        Assert.True(social.authenticated);
        Assert.DoesNotContain("PlayGames: leaderboard shown", Debug.lines);
    }

    [Fact]
    public void SocialServiceOpensTheLeaderboardAfterSignInReportsScoresAndSignsOut()
    {
        Host.Reset();
        Debug.lines.Clear();
        var social = new SocialService();
        int signIns = 0, scores = 0, signOuts = 0;
        social.OnAuthenticateSuccess += () => signIns++;
        social.OnReportScoreSuccess += () => scores++;
        social.OnSignOut += () => signOuts++;

        // Sign-in is allowed only while ShowLeaderboardUI runs and is refused before Authenticate.
        // The test still expects one sign-in and the leaderboard shown, so the leaderboard request
        // does the sign-in, and the later Authenticate must not raise a second success.
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(true);
        social.ShowLeaderboardUI();
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(false);
        social.Authenticate();
        social.ReportScore(42, SocialID.LEADERBOARD);
        // Signing out twice must raise OnSignOut once, so the second call finds the service
        // already signed out.
        social.SignOutPlayGames();
        social.SignOutPlayGames();

        Assert.Equal(1, signIns);
        Assert.Contains("PlayGames: leaderboard shown", Debug.lines);
        Assert.Contains("PlayGames: score 42 reported to " + SocialID.LEADERBOARD, Debug.lines);
        Assert.Equal(1, scores);
        Assert.Equal(1, signOuts);
        Assert.False(social.authenticated);
    }

    [Fact]
    public void AnalyticsSendsEachEventToEveryServiceInOrderWithTheUserProperties()
    {
        Debug.lines.Clear();
        var first = new UnityAnalyticsService();
        var second = new UnityAnalyticsService();
        first.SetUserProperty("service", "a");
        second.SetUserProperty("service", "b");
        // Each service keeps its own user properties, and MainAnalyticsService passes every call
        // to its list in order, so each event appears first for service a and then for b.
        var analytics = new MainAnalyticsService(new List<IAnalyticsService> { first, second });

        // These calls use the three ReportEvent overloads: name only, one name and value, and a
        // parameter array. The pack property set between events is attached to every event that
        // follows it.
        analytics.SetUserProperty("pack", "1");
        analytics.ReportEvent("start");
        analytics.SetUserProperty("pack", "2");
        analytics.ReportEvent("won", "stars", 3);
        analytics.ReportEvent("lost", new[] { new AnalyticsParameter("level", 4), new AnalyticsParameter("moves", 7) });

        // In each expected line the event's parameters come first, then the service's own
        // property, then those set through the main service in the order they were set.
        Assert.Equal(new[]
        {
            "Analytics: start service=a, pack=1", "Analytics: start service=b, pack=1",
            "Analytics: won stars=3, service=a, pack=2", "Analytics: won stars=3, service=b, pack=2",
            "Analytics: lost level=4, moves=7, service=a, pack=2", "Analytics: lost level=4, moves=7, service=b, pack=2"
        }, Debug.lines);

        // A parameter named like a user property keeps its value, and every service sends the event.
        analytics.ReportEvent("won", "pack", 1);
        // A duplicate parameter name makes a single service throw ArgumentException before it logs
        // anything, which the Skip(6) check below depends on.
        Assert.Throws<ArgumentException>(() => first.ReportEvent("won", new[] { new AnalyticsParameter("a", 1), new AnalyticsParameter("a", 2) }));
        // Skip(6) passes over the lines of the first part. The pack=1 parameter replaces the
        // pack=2 property, which is left out of the line entirely.
        Assert.Equal(new[] { "Analytics: won pack=1, service=a", "Analytics: won pack=1, service=b" }, Debug.lines.Skip(6));
    }

    [Fact]
    public void SoundFlagsComeFromTheSaveAtStartAndApplyTheirSnapshotAFrameLater()
    {
        // A random file in the temp folder gives this test its own player-prefs store, so a value
        // saved in one Start is read back by the next.
        var prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        TestGame.Start(prefs);
        // Music is switched off through the save and the game is started again on the same file,
        // so the sound manager has to take its flags from the save at start.
        TestGame.Get<IPlayerSave>().musicEnabled = false;
        TestGame.Start(prefs);
        // The file is deleted once the second start has loaded it; the rest of the test only uses
        // what was loaded.
        File.Delete(prefs);
        var sound = TestGame.Get<SoundManager>();
        int changes = 0;
        sound.OnChange += () => changes++;

        Assert.False(sound.GetModeValue(SoundToggleMode.Music));
        Assert.True(sound.GetModeValue(SoundToggleMode.SFX));
        // The snapshot name lists the audible channels: only sfx here, because music came from the
        // save as off.
        Assert.Equal("sfx", AudioMixerSnapshot.current.name);

        // SetModeValue changes the flag at once, but the mixer snapshot still reads sfx until
        // frames have run.
        sound.SetModeValue(SoundToggleMode.SFX, false);
        Assert.False(sound.soundsEnabled);
        Assert.Equal("sfx", AudioMixerSnapshot.current.name);
        // Two frames are run so that the snapshot switch, which is applied a frame later, has
        // taken place.
        Host.RunFrames(2);
        Assert.Equal("none", AudioMixerSnapshot.current.name);
        Assert.Equal(1, changes);

        // Master back on with both channels off turns both on.
        sound.SetModeValue(SoundToggleMode.Both, true);
        Host.RunFrames(2);
        Assert.Equal("both", AudioMixerSnapshot.current.name);

        // With master off, turning one channel on leaves it alone; two changes in a frame apply once.
        sound.SetModeValue(SoundToggleMode.Both, false);
        sound.SetModeValue(SoundToggleMode.Music, true);
        Assert.False(sound.GetModeValue(SoundToggleMode.SFX));
        Host.RunFrames(2);
        Assert.Equal("music", AudioMixerSnapshot.current.name);
        // The count rises from 1 to 3: one for the master-on change and one for the two changes
        // made in the same frame. OnChange therefore follows the applied snapshot, not each call.
        Assert.Equal(3, changes);

        // The raw flags allow master on with both channels off.
        sound.SetEnabled(true, false, false);
        Host.RunFrames(2);
        // Unlike SetModeValue(Both, true) earlier, which turned both channels on, the raw setter
        // leaves them off. The snapshot is none while soundsEnabled is true.
        Assert.Equal("none", AudioMixerSnapshot.current.name);
        Assert.True(sound.soundsEnabled);
    }

    [Fact]
    public void ClickSoundsPlayOnAClickButNotOnANonInteractableToggle()
    {
        Host.Reset();
        var clip = new AudioClip();
        var button = new GameObject("button").AddComponent<PlayOnClick>();
        var toggle = new GameObject("toggle").AddComponent<PlayOnToggle>();
        var buttonSource = button.gameObject.AddComponent<AudioSource>();
        var toggleSource = toggle.gameObject.AddComponent<AudioSource>();
        // Each component needs a clip and an AudioSource wired in through SetField before it can
        // play anything.
        SetField(button, "clip", clip);
        SetField(button, "audioSource", buttonSource);
        SetField(toggle, "clip", clip);
        SetField(toggle, "audioSource", toggleSource);

        // A click on a toggle that is not interactable must not play, so lastClip stays null.
        toggle.GetComponent<Toggle>().interactable = false;
        Host.Click(toggle.gameObject);
        Assert.Null(toggleSource.lastClip);
        toggle.GetComponent<Toggle>().interactable = true;
        Host.Click(toggle.gameObject);
        Host.Click(button.gameObject);
        Assert.Same(clip, toggleSource.lastClip);
        Assert.Same(clip, buttonSource.lastClip);

        // Disabled and enabled again, the button still plays once per click.
        button.gameObject.SetActive(false);
        button.gameObject.SetActive(true);
        // lastClip is cleared so the assertion below proves the click after reactivation played
        // again.
        buttonSource.lastClip = null;
        Host.Click(button.gameObject);
        Assert.Same(clip, buttonSource.lastClip);
    }

    /// <summary>
    /// Puts a new clip named name into the given field of controller and returns the controller, so
    /// calls can be nested as in the sleeper setup.
    /// </summary>
    static T Clip<T>(T controller, string field, string name) where T : Component
    {
        SetField(controller, field, new AudioClip { name = name });
        return controller;
    }

    /// <summary>
    /// Name of the clip this controller's AudioSource played last, or null; the null-conditional
    /// keeps it from throwing before the first play.
    /// </summary>
    static string Played(Component controller)
    {
        return controller.GetComponent<AudioSource>().lastClip?.name;
    }

    [Fact]
    public void TileSoundsPlayTheirClipsAndHoldRepeatsUntilTheHitEnds()
    {
        Host.Reset();
        var fox = new GameObject("fox").AddComponent<PlayerSFXController>();
        // Each field name is also used as its clip name, so Played reports which sound was chosen.
        foreach (var clip in new[] { "hit", "move", "hide", "outOfMap" })
            Clip(fox, clip, clip);

        fox.PlayHit();
        Assert.Equal("hit", Played(fox));
        fox.PlayMove();
        Assert.Equal("move", Played(fox));
        // After PlayHide, the hit and move that follow are held back, and the source still reports
        // hide.
        fox.PlayHide();
        fox.PlayHit();
        fox.PlayMove();
        Assert.Equal("hide", Played(fox));
        // PlayOutOfMap still plays inside that window. After 0.6 s of game time, move and hit play
        // again.
        fox.PlayOutOfMap();
        Assert.Equal("outOfMap", Played(fox));
        Host.RunSeconds(0.6f);
        fox.PlayMove();
        Assert.Equal("move", Played(fox));
        fox.PlayHit();
        Assert.Equal("hit", Played(fox));

        // The sleeper plays its hit clip for the first hit and its hitAfterWake clip for a hit 0.6
        // s later.
        var sleeper = Clip(Clip(new GameObject("sleeper").AddComponent<SleeperSFXController>(), "hit", "asleep"), "hitAfterWake", "awake");
        sleeper.PlayHit();
        Assert.Equal("asleep", Played(sleeper));
        Host.RunSeconds(0.6f);
        sleeper.PlayHit();
        Assert.Equal("awake", Played(sleeper));

        // Both stars get the same two clips. Whichever star is hit first plays first and the next
        // plays second, so the count of hits is shared across StarSFXController instances rather
        // than kept per star.
        var stars = new[] { new GameObject("star1").AddComponent<StarSFXController>(), new GameObject("star2").AddComponent<StarSFXController>() };
        foreach (var star in stars)
            SetField(star, "starHit", new[] { new AudioClip { name = "first" }, new AudioClip { name = "second" } });
        // A frame runs before the hits so the stars' start-up code has run.
        Host.RunFrames(1);
        stars[1].PlayHit();
        stars[0].PlayHit();
        Assert.Equal("first", Played(stars[1]));
        Assert.Equal("second", Played(stars[0]));
    }

    /// <summary>
    /// Time.time when the sequencer test starts; HalfSeconds measures from it.
    /// </summary>
    static float origin;

    /// <summary>Time since origin, to the nearest half second, since waits end on a frame.</summary>
    static double HalfSeconds()
    {
        // For example, 0.52 s after origin doubles to 1.04, rounds to 1 and halves to 0.5.
        return Math.Round((Time.time - origin) * 2) / 2;
    }

    /// <summary>
    /// IAnimation that logs its name with the half-second at which it started and returns duration,
    /// the time the sequencer waits before moving on.
    /// </summary>
    class Step : IAnimation
    {
        readonly string name;
        readonly float duration;
        readonly List<string> log;

        public Step(string name, float duration, List<string> log)
        {
            this.name = name;
            this.duration = duration;
            this.log = log;
        }

        public float Execute(MonoBehaviour target)
        {
            log.Add(name + "@" + HalfSeconds());
            return duration;
        }
    }

    [Fact]
    public void SequencesWaitForEachStepAndParallelOnesForTheLongestAndTheirChildren()
    {
        Host.Reset();
        var sequencer = new GameObject("sequencer").AddComponent<AnimationSequencer>();
        var log = new List<string>();
        int completed = 0, allCompleted = 0;
        sequencer.OnComplete += () =>
        {
            log.Add("complete@" + HalfSeconds());
            completed++;
        };
        sequencer.OnAllSequencesComplete += () => allCompleted++;
        origin = Time.time;

        // Serial sequence: a takes 0.5 s, then a 0.5 s delay, b takes 0 s and c takes 0.5 s. a
        // logs at 0, b at 1, c also at 1 because b takes no time, and the sequence completes at
        // 1.5.
        sequencer.RunSequence(new AnimationSequence(sequencer)
            .Add(new Step("a", 0.5f, log)).Add(new DelayAnimation(0.5f)).Add(new Step("b", 0f, log)).Add(new Step("c", 0.5f, log)));
        // With true, the children start together at 0. The nested serial sequence runs child1,
        // then child2 at 0.5, and ends at 2. That is longer than long's 1.2, so this sequence
        // completes at 2.
        sequencer.RunSequence(new AnimationSequence(sequencer, true)
            .Add(new Step("short", 0.5f, log)).Add(new Step("long", 1.2f, log))
            .Add(new AnimationSequence(sequencer).Add(new Step("child1", 0.5f, log)).Add(new Step("child2", 1.5f, log))));
        // At 1.75 s only the first sequence has completed. OnAllSequencesComplete fires once,
        // after both are done, which is checked at 2.25 s.
        Host.RunSeconds(1.75f);
        Assert.Equal(1, completed);
        Assert.Equal(0, allCompleted);
        Host.RunSeconds(0.5f);

        Assert.Equal(new[] { "a@0", "short@0", "long@0", "child1@0", "child2@0.5", "b@1", "c@1", "complete@1.5", "complete@2" }, log);
        Assert.Equal(2, completed);
        Assert.Equal(1, allCompleted);
    }

    [Fact]
    public void SidePanelSlidesInFromItsEdgeAndAShowMidHideStartsFromHidden()
    {
        Host.Reset();
        SidePanel panel = null;
        // The fields are set inside the Build callback, so the panel is configured as it is
        // created.
        Host.Build(() =>
        {
            panel = new GameObject("panel").AddComponent<SidePanel>();
            SetField(panel, "placement", SidePanelPlacement.Left);
            SetField(panel, "size", 300f);
        });
        var rect = (RectTransform)panel.transform;

        // Left placement with size 300 puts the hidden position at x = -300. After 0.15 s it still
        // reads -300, and by 0.45 s it has slid to zero.
        Host.RunSeconds(0.15f);
        Assert.Equal(new Vector2(-300f, 0f), rect.anchoredPosition);
        Host.RunSeconds(0.3f);
        Assert.Equal(Vector2.zero, rect.anchoredPosition);

        // Show, called two frames into a Hide, puts the panel straight back at -300 before it
        // slides in, instead of starting from its partly hidden position.
        panel.Hide();
        Host.RunFrames(2);
        panel.Show();
        Assert.Equal(new Vector2(-300f, 0f), rect.anchoredPosition);
        Host.RunSeconds(0.3f);
        Assert.Equal(Vector2.zero, rect.anchoredPosition);
        // Hide(true) jumps to the hidden position at once instead of animating.
        panel.Hide(true);
        Assert.Equal(new Vector2(-300f, 0f), rect.anchoredPosition);
    }

    [Fact]
    public void ValueFieldCountsToTheValueShowsTheZeroTextAndHidesAtZero()
    {
        Host.Reset();
        ValueField field = null, hidden = null;
        Text text = null;
        Host.Build(() =>
        {
            field = new GameObject("field").AddComponent<ValueField>();
            text = field.gameObject.AddComponent<Text>();
            SetField(field, "valueField", text);
            SetField(field, "prefix", "x");
            SetField(field, "zeroText", "none");
            hidden = new GameObject("hidden").AddComponent<ValueField>();
            SetField(hidden, "valueField", hidden.gameObject.AddComponent<Text>());
            SetField(hidden, "hideWhenZero", true);
        });
        // At zero the field shows zeroText instead of prefix and number, and the field with
        // hideWhenZero is deactivated.
        Assert.Equal("none", text.text);
        Assert.False(hidden.gameObject.activeSelf);

        // 20 at 50 a second takes 0.4 s.
        field.SetValue(20, true);
        Host.RunSeconds(0.2f);
        // At 0.2 s, about half, 10, is expected; the range allows for frame steps.
        Assert.InRange(field.GetValue(), 8, 12);
        // By 0.45 s the count has reached 20, shown after the prefix.
        Host.RunSeconds(0.25f);
        Assert.Equal("x20", text.text);
        // A non-zero value brings the hidden field back.
        hidden.SetValue(3);
        Assert.True(hidden.gameObject.activeSelf);
    }

    [Fact]
    public void ShakeMovesWithinItsAmplitudeAndReturnsToItsStartEvenWhenRestarted()
    {
        Host.Reset();
        var shake = new GameObject("shake").AddComponent<TransformShake>();
        var start = new Vector3(1f, 2f, 0f);
        shake.transform.localPosition = start;

        // After one frame the offset from the start lies within 0.15 on each axis and x has
        // changed.
        shake.Shake();
        Host.RunFrames(1);
        var moved = shake.transform.localPosition - start;
        Assert.True(Mathf.Abs(moved.x) <= 0.15f && Mathf.Abs(moved.y) <= 0.15f && moved.x != 0f);
        // Shake is called again mid-shake. 0.2 s later the transform is back exactly at its first
        // start, not at the shaken position the second call began from.
        shake.Shake();
        Host.RunSeconds(0.2f);

        Assert.Equal(start, shake.transform.localPosition);
    }

    [Fact]
    public void FitToRectTransformTakesTheChildSizePlusPaddingButNotBelowTheMinimum()
    {
        Host.Reset();
        var fit = new GameObject("fit").AddComponent<FitToRectTransform>();
        var child = (RectTransform)new GameObject("child").transform;
        child.sizeDelta = new Vector2(100f, 40f);
        SetField(fit, "child", child);
        SetField(fit, "horizontal", true);
        SetField(fit, "vertical", true);
        SetField(fit, "padding", new Vector2(20f, 10f));
        SetField(fit, "minSize", new Vector2(150f, 0f));

        // Width: 100 + 20 padding = 120, raised to the 150 minimum. Height: 40 + 10 = 50, above
        // its 0 minimum.
        Host.RunFrames(1);
        Assert.Equal(new Vector2(150f, 50f), ((RectTransform)fit.transform).sizeDelta);
        // With the child at 200, 200 + 20 = 220 is above the minimum and is used; the size follows
        // the child on the next frame.
        child.sizeDelta = new Vector2(200f, 40f);
        Host.RunFrames(1);
        Assert.Equal(new Vector2(220f, 50f), ((RectTransform)fit.transform).sizeDelta);
    }

    [Fact]
    public void CurrencyAndSolutionAnimationsReachTheirEndAfterTheirDelays()
    {
        Host.Reset();
        CurrencyAnimation currency = null;
        LevelSolutionView solution = null;
        CurrencyCounter counter = null;
        Host.Build(() =>
        {
            currency = new GameObject("currency").AddComponent<CurrencyAnimation>();
            SetField(currency, "currencyImage", currency.gameObject.AddComponent<Image>());
            counter = new GameObject("counter").AddComponent<CurrencyCounter>();
            counter.text = counter.gameObject.AddComponent<Text>();
            SetField(currency, "currencyCounter", counter);
            solution = new GameObject("solution").AddComponent<LevelSolutionView>();
            solution.gameObject.AddComponent<CanvasGroup>();
            solution.gameObject.AddComponent<Image>();
            SetField(solution, "progressBullet", solution.gameObject.AddComponent<LevelProgressBullet>());
            SetField(solution, "solvedColor", Red);
        });
        var image = currency.GetComponent<Image>();
        var text = counter.text;

        // Right after Animate(1, 2, 4, Red), the counter shows 1/4 and the image is tinted a
        // quarter of the way, 1 over 4, from white to Red.
        currency.Animate(1, 2, 4, Red);
        // AnimateSolved(0.2f) waits before showing the solved state, so the solution starts
        // unsolved and faded to MIN_ALPHA.
        solution.AnimateSolved(0.2f);
        Assert.Equal("1/4", text.text);
        Assert.Equal(Color.Lerp(Color.white, Red, 0.25f), image.color);
        Assert.False(solution.solved);
        Assert.Equal(LevelSolutionView.MIN_ALPHA, solution.GetComponent<CanvasGroup>().alpha);
        // At 0.35 s the solution is mid-pop, scaled above 1.
        Host.RunSeconds(0.35f);
        Assert.True(solution.transform.localScale.x > 1f);
        // By 0.9 s it is solved, back to unit scale and coloured solvedColor, while the currency
        // counter still shows 1/4.
        Host.RunSeconds(0.55f);
        Assert.True(solution.solved);
        Assert.Equal(Vector3.one, solution.transform.localScale);
        Assert.Equal(Red, solution.GetComponent<Image>().color);
        Assert.Equal("1/4", text.text);
        // The counter moves to 2/4 only after 1.2 s, and the image ends at full Red.
        Host.RunSeconds(0.3f);
        Assert.Equal("2/4", text.text);
        Assert.Equal(Red, image.color);
    }

    [Fact]
    public void SmallHelpersDoWhatTheirCallersAskFor()
    {
        Host.Reset();
        Debug.lines.Clear();
        var link = new GameObject("link").AddComponent<URLButton>();
        link.url = "https://example.com";
        // A URLButton that is not interactable ignores the click. An interactable one asks
        // Application to open its url, which is logged.
        link.GetComponent<Button>().interactable = false;
        Host.Click(link.gameObject);
        Assert.Empty(Debug.lines);
        link.GetComponent<Button>().interactable = true;
        Host.Click(link.gameObject);
        Assert.Equal(new[] { "Application.OpenURL: https://example.com" }, Debug.lines);

        GameObject android = null, ios = null;
        // A DestroyOnPlatform left at its default platform destroys its object after a frame in
        // this run, while one set to IOS keeps it. Unity's overloaded == reports a destroyed
        // object as null.
        Host.Build(() =>
        {
            android = new GameObject("android");
            android.AddComponent<DestroyOnPlatform>();
            ios = new GameObject("ios");
            SetField(ios.AddComponent<DestroyOnPlatform>(), "platform", Platform.IOS);
        });
        Host.RunFrames(1);
        Assert.True(android == null);
        Assert.False(ios == null);

        int calls = 0;
        // A call scheduled for 0.5 s has not fired at 0.4 s and has at 0.6 s. A null callback due
        // at 0.1 s must not throw when it comes due.
        WaitTimeHelper.ScheduleNewFunctionCall(0.5f, () => calls++);
        WaitTimeHelper.ScheduleNewFunctionCall(0.1f, null);
        Host.RunSeconds(0.4f);
        Assert.Equal(0, calls);
        Host.RunSeconds(0.2f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ColorHexRoundTripsAndStringParserKeepsEveryEntry()
    {
        // ColorToHex writes RRGGBBAA in uppercase, alpha included.
        Assert.Equal("FF0000FF", ColorHex.ColorToHex(Red));
        // HexToColor accepts a leading # or 0x, and missing alpha reads as FF. 0x123456 gives
        // bytes 0x12, 0x34 and 0x56, which are 18, 52 and 86.
        Assert.Equal(new Color32(0, 255, 0, 128), (Color32)ColorHex.HexToColor("#00FF0080"));
        Assert.Equal(new Color32(18, 52, 86, 255), (Color32)ColorHex.HexToColor("0x123456"));
        Assert.Equal("123456FF", ColorHex.ColorToHex(ColorHex.HexToColor("123456")));
        // Empty input gives the default Color rather than throwing, while the three-digit short
        // form throws.
        Assert.Equal(new Color(), ColorHex.HexToColor(""));
        Assert.ThrowsAny<ArgumentException>(() => ColorHex.HexToColor("#FFF"));

        // StringToArray splits on commas and keeps empty entries and leading spaces; null input
        // throws NullReferenceException.
        Assert.Equal(new[] { "a", "", " b" }, StringParser.StringToArray("a,, b"));
        Assert.Throws<NullReferenceException>(() => StringParser.StringToArray(null));
    }
}
