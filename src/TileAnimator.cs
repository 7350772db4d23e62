using UnityEngine;

/// <summary>
/// Root of a tile's view, keyed by the ID of the TileModel or Star it shows.
/// </summary>
public class TileAnimator : MonoBehaviour
{
    public int ID { get; set; }
}
