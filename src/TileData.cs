/*
 * A serializable record of one tile's type, its position and an optional extra point such as a
 * direction. The two-argument constructor leaves additionalData unset.
 */
using System;

[Serializable]
public class TileData
{
    public TileType tileType;
    public Point2D position;
    public Point2D additionalData;

    public TileData(TileType type, Point2D position)
    {
        this.tileType = type;
        this.position = position;
    }

    public TileData(TileType type, Point2D position, Point2D additionalData)
    {
        this.tileType = type;
        this.position = position;
        this.additionalData = additionalData;

    }
}
