/*
 * Gives subclasses a static instance that is found once with FindObjectOfType and cached; if none
 * exists it logs an error and returns null, and the setter replaces the cached value.
 */
using UnityEngine;

/// <summary>
/// Base Singleton class for protected init
/// </summary>
/// <typeparam name="T">Singleton class</typeparam>
public class ProtectedSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T mInstance;
		
	protected static T instance
	{
	    get
	    {
	        if (mInstance != null)
	            return mInstance;
	        
	        mInstance = FindObjectOfType<T>();
	        if (mInstance != null)
	            return mInstance;
	        
	        Debug.LogError("Instance of " + typeof(T) + " not found!");
	        return null;
	    }
	    set
	    {
	        mInstance = value;
	    }
	}
}
