using UnityEngine;

public static class GameplayUtils
{
    /// <summary>
    /// A grid cell's local position under the board: one unit a cell, y up.
    /// </summary>
    public static Vector3 GetTilePosition(Point2D position)
    {
        return new Vector3(position.x, position.y, 0f);
    }
}
