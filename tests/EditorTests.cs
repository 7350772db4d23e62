/*
 * Runs the level editor scene end to end. Each test resets the host, builds the editor scene with
 * any extra tiles, runs it for a second, and then works through the controller, swipes, clicks and
 * the asset files. The constructor points Resources.dataPath at a new temporary folder, and
 * Dispose restores the old path and deletes that folder, so saved levels never land in the
 * project. Placed reduces the editor's tiles to one sorted string, which the tests compare whole.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

/// <summary>The editor writes its assets under a temporary folder.</summary>
public class EditorTests : IDisposable
{
    /// <summary>
    /// Resources.dataPath is static, so it is kept here for Dispose to put back; otherwise later
    /// tests would load from a deleted folder.
    /// </summary>
    readonly string dataPath = Resources.dataPath;
    readonly string folder = Path.Combine(Path.GetTempPath(), "editor-tests-" + Guid.NewGuid().ToString("N"));

    public EditorTests()
    {
        Resources.dataPath = folder;
    }

    public void Dispose()
    {
        Resources.dataPath = dataPath;
        if (Directory.Exists(folder))
            Directory.Delete(folder, true);
    }

    /// <summary>
    /// place runs inside the scene builder, after BuildEditor, so its tiles exist before the one
    /// second of frames; the controller is fetched only after that run.
    /// </summary>
    static EditorController Editor(Action place = null)
    {
        Host.Reset();
        Scenes.Register();
        Host.RegisterScene("Editor", () =>
        {
            Scenes.BuildEditor();
            place?.Invoke();
        });
        Host.LoadScene("Editor");
        Host.RunSeconds(1f);
        return Singleton<EditorController>.GetInstance();
    }

    /// <summary>
    /// Each tile becomes type plus position, plus additionalData for Direction and Tunnel only, as
    /// in "Tunnel(1, 2)(0, 1)"; sorting makes the result independent of FindObjectsOfType order.
    /// </summary>
    static string Placed()
    {
        return string.Join(" ", Object.FindObjectsOfType<EditorTile>().Select(t => t.GenerateData())
            .Select(t => t.tileType + "" + t.position + (t.tileType == TileType.Direction || t.tileType == TileType.Tunnel ? "" + t.additionalData : ""))
            .OrderBy(s => s));
    }

    [Fact]
    public void ThePlacedTilesArePlayedInEditorModeWithNoResultWindow()
    {
        Editor();

        Assert.Equal(GameplayMode.Editor, TestGame.Get<CurrentGameplayInfo>().mode);
        Assert.Equal(5, Object.FindObjectOfType<MapView>().GetComponentsInChildren<TileAnimator>().Length);
        TestGame.Swipe(0, Point2D.right);
        // A right swipe takes the tile with ID 0 out of the map view, and editor mode opens no
        // window.
        Assert.Null(Object.FindObjectOfType<MapView>().GetComponentsInChildren<TileAnimator>().FirstOrDefault(t => t.ID == 0));
        Assert.Empty(TestGame.Windows());
    }

    [Fact]
    public void AThirdTeleportStopsTheEditor()
    {
        // The exception is thrown while the scene is built, so it escapes through Editor itself.
        var error = Assert.Throws<Exception>(() => Editor(() =>
        {
            Scenes.Place(TileType.Teleport, 1, 1);
            Scenes.Place(TileType.Teleport, 2, 2);
            Scenes.Place(TileType.Teleport, 1, 2);
        }));
        Assert.Equal("Only 0 or 2 teleport tile allowed!", error.Message);
    }

    [Fact]
    public void SavingANewNameWritesTheAssetAndSavingItsOwnNameUpdatesIt()
    {
        var editor = Editor();
        editor.levelName = "first";

        editor.SaveMap();

        var saved = Resources.Load<LevelObject>("CustomLevels/first");
        Assert.Equal(editor.levelObject.tileData.Select(t => t.tileType + "" + t.position), saved.tileData.Select(t => t.tileType + "" + t.position));
        editor.levelObject = saved;
        // The star is removed and the save goes to the loaded asset itself: Same shows it is
        // updated in place, and 4 of the 5 tiles remain.
        Object.DestroyImmediate(Object.FindObjectsOfType<EditorTile>().First(t => t.TileType == TileType.Star).gameObject);
        editor.SaveMap();
        Assert.Same(saved, editor.levelObject);
        Assert.Equal(4, saved.tileData.Count);

        // An empty name gets a generated one of six digits, a dash and four digits, and a file
        // under LEVEL_DIR.
        editor.levelName = string.Empty;
        editor.SaveMap();
        Assert.Matches(@"^\d{6}-\d{4}$", editor.levelObject.levelName);
        Assert.True(File.Exists(Path.Combine(folder, EditorController.LEVEL_DIR + editor.levelObject.levelName + ".asset")));
    }

    [Fact]
    public void RotatingTurnsTheTilesAndTheirDirectionsAQuarterClockwise()
    {
        var editor = Editor(() =>
        {
            Scenes.Place(TileType.Tunnel, 1, 1, Direction.Left);
            Scenes.Place(TileType.Teleport, 2, 1);
            Scenes.Place(TileType.Teleport, 1, 2);
        });

        // Every expected position fits (x, y) → (y, 3 − x): the tunnel at (1, 1) goes to (1, 2),
        // and the teleports at (2, 1) and (1, 2) go to (1, 1) and (2, 2).
        editor.RotateMap();

        Assert.Equal(string.Join(" ", new[] { "Direction(0, 0)(1, 0)", "Immovable(3, 3)", "Objective(3, 0)", "Player(0, 3)", "Star(2, 0)",
            "Teleport(1, 1)", "Teleport(2, 2)", "Tunnel(1, 2)(0, 1)" }.OrderBy(s => s)), Placed());
    }

    [Fact]
    public void ClearRemovesTheTilesAndLoadPlacesTheSelectedLevelAgain()
    {
        var editor = Editor();
        string before = Placed();
        editor.levelName = "level";
        editor.SaveMap();

        // Clear() keeps levelObject, so LoadMap restores the same layout; Clear(true) also drops
        // the level and its name, after which LoadMap throws.
        editor.Clear();
        Assert.Equal(string.Empty, Placed());
        editor.LoadMap();
        Assert.Equal(before, Placed());

        editor.Clear(true);
        Assert.Null(editor.levelObject);
        Assert.Equal(string.Empty, editor.levelName);
        Assert.Equal("No file specified!", Assert.Throws<Exception>(() => editor.LoadMap()).Message);
    }

    [Fact]
    public void RecordingReloadsTheLevelAndKeepsEachSwipeAsTheSolutionsHints()
    {
        var editor = Editor();
        editor.levelName = "recorded";
        editor.SaveMap();
        var recorder = Singleton<HintRecorder>.GetInstance();

        // Index 1 stores the swipe under solutions.one; index 4 is refused with an exception.
        recorder.Record(1);
        Host.RunSeconds(1f);
        TestGame.Swipe(0, Point2D.right);

        Assert.Equal(new[] { Point2D.right }, editor.levelObject.solutions.one.hints.Select(h => h.direction));
        Assert.Equal("This should have never happened!", Assert.Throws<Exception>(() => recorder.Record(4)).Message);
    }

    [Fact]
    public void AnEditAndARecordedSolutionOfASelectedLevelReachItsFileWhenTheAssetsAreSaved()
    {
        var editor = Editor();
        editor.levelName = "edited";
        editor.SaveMap();
        // The file is read only after SaveAssets, which writes every asset AssetDatabase tracks,
        // including the one Resources.Load registered here; the player from (0, 0) rotates to (0,
        // 3), and index 0 fills solutions.zero.
        editor.levelObject = Resources.Load<LevelObject>("CustomLevels/edited");
        editor.LoadMap();
        Singleton<HintRecorder>.GetInstance().Record(0);
        Host.RunSeconds(1f);
        TestGame.Swipe(0, Point2D.right);
        editor.RotateMap();
        editor.SaveMap();

        UnityEditor.AssetDatabase.SaveAssets();

        var saved = JsonUtility.FromJson<LevelObject>(File.ReadAllText(Path.Combine(folder, EditorController.LEVEL_DIR + "edited.asset")));
        Assert.Equal(new Point2D(0, 3), saved.tileData.Single(t => t.tileType == TileType.Player).position);
        Assert.Equal(new[] { Point2D.right }, saved.solutions.zero.hints.Select(h => h.direction));
    }

    [Fact]
    public void RestartReloadsTheEditorLevel()
    {
        Editor();
        TestGame.Swipe(0, Point2D.right);

        // Restart counts as a second load and brings back all five animated tiles.
        TestGame.Click("Restart");

        Assert.Equal(2, TestGame.Get<CurrentGameplayInfo>().timesLoaded);
        Assert.Equal(5, Object.FindObjectOfType<MapView>().GetComponentsInChildren<TileAnimator>().Length);
    }
}
