// Stand-in for the rest of the engine's runtime API: Debug, Time, Input, Application, Screen, the
// attributes, Animator, audio, sprites, analytics, scene loading and UnityEvent. Nothing is drawn
// or played: each records or logs what it is asked, so a run can be read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Host-side: every line logged, in order.</summary>
        public static readonly List<string> lines = new List<string>();

        public static void Log(object message) { Write(message); }
        public static void LogWarning(object message) { Write("Warning: " + message); }
        public static void LogError(object message) { Write("Error: " + message); }

        private static void Write(object message)
        {
            lines.Add(message + string.Empty);
            Console.WriteLine(message);
        }
    }

    public static class Time
    {
        public static float time { get { return Engine.time; } }
        /// <summary>
        /// A fixed step each frame; in Unity deltaTime is the measured frame length.
        /// </summary>
        public static float deltaTime { get { return Engine.DELTA_TIME; } }
        /// <summary>
        /// The same engine clock as time; in Unity this is real time, which is unaffected by
        /// timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return Engine.time; } }
    }

    public enum KeyCode
    {
        Escape = 27,
        Menu = 319
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed as portrait 1080 by 1920; Unity reports the actual screen.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type requiredComponent)
        {
            m_Type = requiredComponent;
        }
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;

        /// <summary>
        /// Only the name is recorded, and no state changes; Unity sets the trigger parameter the
        /// controller reacts to.
        /// </summary>
        public void SetTrigger(string name)
        {
            lastTrigger = name;
        }
    }

    public class AudioClip : Object
    {
        public float length = 0.5f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip lastClip;

        /// <summary>Nothing is heard: the clip is kept and logged.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            lastClip = clip;
            if (clip != null)
                Debug.Log("Audio: " + clip.name + " on " + gameObject.name.Replace("(Clone)", ""));
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public static AudioMixerSnapshot current;

        /// <summary>
        /// The change is immediate and timeToReach is ignored; Unity blends to the snapshot over
        /// that time.
        /// </summary>
        public void TransitionTo(float timeToReach)
        {
            current = this;
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public static class SceneManager
    {
        /// <summary>As in Unity, the scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Engine.pendingLoads.Enqueue(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
        }

        /// <summary>Destroys the objects built with the scene, at once.</summary>
        public static void UnloadSceneAsync(string sceneName)
        {
            Engine.UnloadScene(sceneName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private UnityAction listeners;

        public void AddListener(UnityAction call) { listeners += call; }
        public void RemoveListener(UnityAction call) { listeners -= call; }
        public void Invoke() { listeners?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized]
        private UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) { listeners += call; }
        public void RemoveListener(UnityAction<T0> call) { listeners -= call; }
        public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
    }
}
