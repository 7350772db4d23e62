/*
 * GetInstance caches the single T in the scene; with none it creates a persistent GameObject named
 * after the type and adds T, and with more than one it throws.
 */
using System;
using UnityEngine;

/// <summary>
/// Natural singleton implementation
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T mInstance;
    public static T GetInstance()
    {
        if (mInstance != null)
        {
            return mInstance;
        }
        T[] instances = FindObjectsOfType<T>();
        if (instances.Length == 0)
        {
            GameObject go = new GameObject(typeof(T).ToString());
            mInstance = go.AddComponent<T>();
            // Kept across scene loads, so the cached reference stays valid.
            DontDestroyOnLoad(go);
            return mInstance;
        }
        if (instances.Length == 1)
        {
            mInstance = instances[0];
            return mInstance;
        }
        throw new Exception("More than 1 instance of singleton class!");
    }
}
