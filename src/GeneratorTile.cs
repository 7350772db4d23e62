/*
 * Mutable tile record used by map generation, holding a type, grid position, parameters and links
 * to other tiles. Point2D.minusOne and an id of -1 mark values that are not set, and each
 * constructor fills whichever of position, parameters or id it does not take with those markers.
 */
using UnityEngine;
using DG.Tweening;

public class GeneratorTile {

    public TileType type;
    public Point2D position;
    public Point2D parameters;

    public int id = -1;

    public Point2D direction;

    public GeneratorTile movablePointer;

    public GeneratorTile playerObstaclePointer;

    public int timesUsed;

    public GeneratorTile(TileType type, Point2D position, Point2D parameters)
    {
        this.type = type;
        this.position = position;
        this.parameters = parameters;
    }

    public GeneratorTile(TileType type, Point2D position, int id = -1)
    {
        this.type = type;
        this.position = position;
        this.id = id;
        parameters = Point2D.minusOne;
    }

    public GeneratorTile()
    {
        position = Point2D.minusOne;
        parameters = Point2D.minusOne;
    }
}
