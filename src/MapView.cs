using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board: the views of the level's tiles, by ID.
/// </summary>
public class MapView : MonoBehaviour
{
    private Dictionary<int, TileAnimator> tiles = new Dictionary<int, TileAnimator>();

    public TileAnimator GetTileByID(int id)
    {
        return tiles[id];
    }
}
