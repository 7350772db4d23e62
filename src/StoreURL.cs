using UnityEngine;

/// <summary>
/// Class, which is used for creating link to specific bundle id on Google Play
/// </summary>
public static class StoreURL
{
	public static string GetStoreURL(string bundleID)
	{
		return "market://details?id=" + bundleID;
	}
}
