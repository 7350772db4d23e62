/*
 * Destroys its game object on Awake when the serialized platform equals zero.
 */
using UnityEngine;

public class DestroyOnPlatform : MonoBehaviour
{
	[SerializeField] private Platform platform;
	
	private void Awake()
	{
		if (platform == 0)
		{
			Destroy(gameObject);
		}
	}
}
