/*
 * Caches GetComponent results per requested type, so each type is looked up through Unity once and
 * every later call, including the transform property, returns the stored value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base MonoBehavior class which caches all GetComponent requests.
/// </summary>
public class CacheBehaviour : MonoBehaviour
{
	private readonly Dictionary<System.Type, object> cache = new Dictionary<System.Type, object>();

    public T GetComponent<T>() where T : Component
    {
        var type = typeof(T);
        if (cache.ContainsKey(type))
        {
            return cache[type] as T;
        }
        var component = base.GetComponent<T>();
        cache[type] = component;
        return component;
    }
	
	/// <summary>
	/// Hides MonoBehaviour.transform so that transform lookups also go through the cache.
	/// </summary>
	new public Transform transform
	{
		get
		{
			return GetComponent<Transform>();
		}
	}
}
