/*
 * A ground tile that can be passed only along one axis, stored as right or up. The constructor
 * throws for any other direction, so callers must normalize the direction before building one.
 */
using System;

public class TunnelBehaviour : TileBehaviour
{
    private Point2D direction;
    public TunnelBehaviour(TileModel tile, MapModel map, Point2D direction):base(tile, map)
    {
        this.direction = direction;
        if (direction != Point2D.right && direction != Point2D.up)
        {
            throw new Exception("Wrong direction set on tunnel!");
        }
    }

    public Point2D Direction { get { return direction; } }

    public override Point2D GetAdditionalData()
    {
        return direction;
    }

    /// <summary>
    /// With the direction set to up, for example, moving up or moving in Opposite() of up passes
    /// through. Any other direction is blocked.
    /// </summary>
    public override bool IsObstacle(Point2D direction)
    {
        if (this.direction == direction || this.direction == direction.Opposite())
        {
            return false;
        }
        return true;
    }

    public override void Execute()
    {
        // Only a tile moving across the axis is stopped. A tile moving along it is left alone and
        // no event is raised.
        if (IsObstacle(invoker.tileMovement.movementDirection))
        {
            TileBehaviourEvent(invoker, tileModel);    
            invoker.Stop();
        }
    }
}
