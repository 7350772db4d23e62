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

    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Scenes.Register();
        Run(() =>
        {
            Host.LoadScene("Main");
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
                Host.Drag(Find(int.TryParse(words[1], out _) ? "Tile " + words[1] : words[1]), Swipe(words[2]));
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

    /// <summary>The scene, the open windows top first, and in gameplay the board (the renderer's stand-in).</summary>
    public static string State()
    {
        var text = new StringBuilder();
        text.AppendLine("scene: " + Host.activeScene);
        var windows = WindowManager.GetWindows().Select(w => w.name.Replace("(Clone)", string.Empty)).ToList();
        text.AppendLine("windows: " + (windows.Count == 0 ? "none" : string.Join(", ", windows)));
        var screens = UnityEngine.Object.FindObjectOfType<MenuScreensController>();
        if (screens != null)
            text.AppendLine("screen: " + screens.currentScreen + ", pack page " + (UnityEngine.Object.FindObjectOfType<ScrollRectSnap>().currentScreen + 1)
                + " (" + UnityEngine.Object.FindObjectOfType<PackTitleView>().text.text + ")");
        return text.ToString();
    }
}
