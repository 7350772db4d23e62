using UnityEngine;

/// <summary>
/// Makes the level buttons of each pack page on the levels screen.
/// </summary>
public class LevelProgressFactory : MonoBehaviour
{
}
