using UnityEngine;

/// <summary>
/// A solved or unsolved mark inside a LevelSolutionView.
/// </summary>
public class LevelProgressBullet : MonoBehaviour
{
    public bool solved { get; set; }
}
