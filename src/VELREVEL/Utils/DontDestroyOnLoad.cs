using UnityEngine;

namespace VELREVEL.Utils
{
	/// <summary>
	/// Marks gameobject to be not destroyed when level is loaded
	/// </summary>
	public class DontDestroyOnLoad : MonoBehaviour
	{
		private void Awake()
		{
		    // Keeps the object and its children across scene loads.
		    DontDestroyOnLoad(this.gameObject);
		}
	}
}
