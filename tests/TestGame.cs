using System.Linq;
using strange.extensions.context.impl;
using UnityEngine;

/// <summary>Starts the game as the example does: the scenes it builds, from Main.</summary>
static class TestGame
{
    /// <summary>A PlayerPrefs file, if given, is what the device keeps between runs.</summary>
    public static void Start(string prefsFile = null)
    {
        Host.Reset();
        PlayerPrefs.file = prefsFile;
        GooglePlayGames.PlayGamesPlatform.AllowSignIn(false);
        Debug.lines.Clear();
        Scenes.Register();
        Host.LoadScene("Main");
        Host.RunSeconds(1f);
    }

    /// <summary>What the root context hands out for T.</summary>
    public static T Get<T>()
    {
        return ((MVCSContext)Context.firstContext).injectionBinder.GetInstance<T>();
    }

    public static void Click(string name)
    {
        Host.Click(Host.Find(name));
        Host.RunSeconds(1f);
    }

    public static void Swipe(string name, Vector2 delta)
    {
        Host.Drag(Host.Find(name), delta);
        Host.RunSeconds(1f);
    }

    public static void Back()
    {
        Host.PressKey(KeyCode.Escape);
        Host.RunSeconds(1f);
    }

    public static T Find<T>(string name)
    {
        return Host.Find(name).GetComponent<T>();
    }

    /// <summary>Plays a story level as a level button does, whether or not it is open.</summary>
    public static void PlayStory(int packID, int levelID)
    {
        Get<CurrentGameplayInfo>().storyLvlIDs = new Tuple<int, int>(packID, levelID);
        Get<LoadStoryGameplaySignal>().Dispatch();
        Host.RunSeconds(1f);
    }

    public static void Swipe(int tileID, Point2D direction)
    {
        Host.Drag(Object.FindObjectOfType<MapView>().GetTileByID(tileID).gameObject, new Vector2(direction.x, direction.y) * 200f);
        Host.RunSeconds(1f);
    }

    /// <summary>Swipes the level's solution of that star count.</summary>
    public static void Solve(int stars)
    {
        foreach (var hint in Get<CurrentGameplayInfo>().levelObject.GetSolution(stars).hints)
            Swipe(hint.tileID, hint.direction);
    }

    public static string[] Windows()
    {
        return VELREVEL.Windows.WindowManager.GetWindows().Select(w => w.name.Replace("(Clone)", "")).ToArray();
    }
}
