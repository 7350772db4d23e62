// The host: starts the Main scene, then reads commands from the file given as argument (or from
// standard input) and runs them, printing what happens. Debug.Log lines go to standard output.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using VELREVEL.Windows;

public static class Program
{
    /// <summary>Seconds of frames run after a click, swipe or key press.</summary>
    const float SETTLE = 1f;

    /// <summary>Arguments: the command file (- or none: standard input), then the first scene (Main, or Editor).</summary>
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 && args[0] != "-" ? new StreamReader(args[0]) : Console.In;
        Scenes.Register();
        // The device's PlayerPrefs, kept between runs; delete the file for a fresh save.
        PlayerPrefs.file = "PlayerPrefs.json";
        Run(() =>
        {
            Host.LoadScene(args.Length > 1 ? args[1] : "Main");
            Host.RunSeconds(SETTLE);
        });
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Run(() => Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)));
        }
        return 0;
    }

    static void Run(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + e.Message);
            if (Environment.GetEnvironmentVariable("EXAMPLE_TRACE") != null) Console.WriteLine(e);
        }
    }

    static void Execute(string[] words)
    {
        switch (words[0])
        {
            case "click":
                Host.Click(Find(string.Join(" ", words.Skip(1))));
                Host.RunSeconds(SETTLE);
                break;
            case "swipe":
                // A number names a tile on the board; anything else names an object, such as Packs.
                Host.Drag(int.TryParse(words[1], out int id) ? Tile(id) : Find(words[1]), Swipe(words[2]));
                Host.RunSeconds(SETTLE);
                break;
            case "key":
                if (words[1] != "back")
                    throw new ArgumentException("Only the back key is known.");
                Host.PressKey(KeyCode.Escape);
                Host.RunSeconds(SETTLE);
                break;
            case "wait":
                Host.RunSeconds(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "state":
                Console.Write(State());
                break;
            case "place":
                // Dragging an editor tile prefab into the scene, at a cell, with its direction.
                Scenes.Place(Enum.Parse<TileType>(words[1], true), int.Parse(words[2]), int.Parse(words[3]),
                    words.Length > 4 ? Enum.Parse<Direction>(words[4], true) : Direction.Up);
                break;
            case "name":
                Editor().levelName = words[1];
                break;
            case "select":
                // Picking a level asset in the inspector.
                Editor().levelObject = Resources.Load<LevelObject>("CustomLevels/" + words[1])
                    ?? throw new ArgumentException("No level named '" + words[1] + "'.");
                break;
            default:
                throw new ArgumentException("Unknown command: " + words[0]);
        }
    }

    static GameObject Find(string name)
    {
        var target = Host.Find(name);
        if (target == null)
            throw new ArgumentException("No active object named '" + name + "'.");
        return target;
    }

    static EditorController Editor()
    {
        var editor = UnityEngine.Object.FindObjectOfType<EditorController>();
        if (editor == null)
            throw new ArgumentException("No editor is loaded.");
        return editor;
    }

    static GameObject Tile(int id)
    {
        var board = UnityEngine.Object.FindObjectOfType<MapView>();
        if (board == null)
            throw new ArgumentException("No board is loaded.");
        return board.GetTileByID(id).gameObject;
    }

    static Vector2 Swipe(string direction)
    {
        switch (direction)
        {
            case "up": return new Vector2(0f, 200f);
            case "down": return new Vector2(0f, -200f);
            case "left": return new Vector2(-200f, 0f);
            case "right": return new Vector2(200f, 0f);
        }
        throw new ArgumentException("Unknown direction: " + direction);
    }

    /// <summary>The scene, the open windows top first, the sound toggles shown, and in gameplay the board (the renderer's stand-in).</summary>
    public static string State()
    {
        var text = new StringBuilder();
        text.AppendLine("scene: " + Host.activeScene);
        var windows = WindowManager.GetWindows().Select(w => w.name.Replace("(Clone)", string.Empty)).ToList();
        text.AppendLine("windows: " + (windows.Count == 0 ? "none" : string.Join(", ", windows)));
        if (UnityEngine.Audio.AudioMixerSnapshot.current != null)
            text.AppendLine("sound: " + UnityEngine.Audio.AudioMixerSnapshot.current.name);
        var toggles = UnityEngine.Object.FindObjectsOfType<SoundToggleButton>().Select(t => t.name + (t.toggle.isOn ? " on" : " off")).ToList();
        if (toggles.Count > 0)
            text.AppendLine("toggles: " + string.Join(", ", toggles));
        var screens = UnityEngine.Object.FindObjectOfType<MenuScreensController>();
        if (screens != null)
            text.AppendLine("screen: " + screens.currentScreen + ", pack page " + (UnityEngine.Object.FindObjectOfType<ScrollRectSnap>().currentScreen + 1)
                + " (" + UnityEngine.Object.FindObjectOfType<PackTitleView>().text.text + ")");
        var board = UnityEngine.Object.FindObjectOfType<MapView>();
        if (board != null)
            text.Append(Board(board));
        var placed = UnityEngine.Object.FindObjectsOfType<EditorTile>().Select(t => t.GenerateData())
            .Select(t => t.tileType + "(" + t.position.x + "," + t.position.y + ")" + (t.tileType == TileType.Direction || t.tileType == TileType.Tunnel ? t.additionalData.ToString().Replace(" ", "") : ""));
        if (Host.activeScene == "Editor")
            text.AppendLine("placed: " + string.Join(" ", placed));
        return text.ToString();
    }

    /// <summary>One letter a cell, row y = 0 at the bottom: a fox or block over a star over the ground.</summary>
    static string Board(MapView board)
    {
        var size = board.gameplayModel.MapModel.Size;
        var cells = new char[size.x, size.y];
        var layer = new int[size.x, size.y];
        foreach (var tile in board.GetComponentsInChildren<TileAnimator>())
        {
            int x = Mathf.RoundToInt(tile.transform.localPosition.x), y = Mathf.RoundToInt(tile.transform.localPosition.y);
            char letter = Letter(tile);
            int rank = "PSRBC".IndexOf(letter) >= 0 ? 3 : letter == '*' ? 2 : 1;
            if (x >= 0 && y >= 0 && x < size.x && y < size.y && rank > layer[x, y])
            {
                cells[x, y] = letter;
                layer[x, y] = rank;
            }
        }
        var text = new StringBuilder();
        for (int y = size.y - 1; y >= 0; y--)
        {
            for (int x = 0; x < size.x; x++)
                text.Append(cells[x, y] == '\0' ? '.' : cells[x, y]);
            text.AppendLine();
        }
        var ids = board.GetComponentsInChildren<TileAnimator>().OrderBy(t => t.ID)
            .Select(t => t.ID + ":" + Letter(t) + "(" + Mathf.RoundToInt(t.transform.localPosition.x) + "," + Mathf.RoundToInt(t.transform.localPosition.y) + ")");
        text.AppendLine("tiles: " + string.Join(" ", ids));
        var arrow = UnityEngine.Object.FindObjectOfType<HintView>();
        if (arrow != null)
            text.AppendLine("hint: " + arrow.GetComponent<Animator>().lastTrigger + " from (" + Mathf.RoundToInt(arrow.transform.position.x) + "," + Mathf.RoundToInt(arrow.transform.position.y) + ")");
        return text.ToString();
    }

    static char Letter(TileAnimator tile)
    {
        if (tile is DirectionAnimator arrow)
            return "^v<>"[(int)arrow.direction];
        switch (tile.name.Replace("(Clone)", string.Empty))
        {
            case "Player": return 'P';
            case "Sleeper": return 'S';
            case "Rock": return 'R';
            case "Block": return 'B';
            case "Crate": return 'C';
            case "Goal": return 'G';
            case "Teleport": return 'T';
            case "TunnelHorizontal": return '=';
            case "TunnelVertical": return '|';
            case "Star": return '*';
        }
        return '?';
    }
}
