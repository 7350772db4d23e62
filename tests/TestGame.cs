using System.Linq;
using strange.extensions.context.impl;
using UnityEngine;

/// <summary>Starts the game as the example does: the scenes it builds, from Main.</summary>
static class TestGame
{
    public static void Start()
    {
        Host.Reset();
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

    public static string[] Windows()
    {
        return VELREVEL.Windows.WindowManager.GetWindows().Select(w => w.name.Replace("(Clone)", "")).ToArray();
    }
}
