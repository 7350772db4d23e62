/// <summary>
/// A ground tile that does not block, and that sends any tile entering it off in its stored
/// direction. A movable tile that arrives moving exactly against that direction is softly stopped
/// instead of turned. The direction is also returned as additional data.
/// </summary>
public class DirectionChangeBehaviour : TileBehaviour
{
    private Point2D direction;

    public DirectionChangeBehaviour(TileModel tile, MapModel map, Point2D direction):base(tile, map)
    {
        this.direction = direction;
        isObstacle = false;
    }
    public Point2D Direction { get { return direction; } }

    public override Point2D GetAdditionalData()
    {
        return direction;
    }

    public override void Execute()
    {
        TileBehaviourEvent(invoker, tileModel);
        if (invoker.tileMovement.movementDirection == direction.Opposite() && invoker.Type == TileType.Movable)
        {
            invoker.Stop(true);
            return;
        }
        invoker.ChangeMovement(direction);
    }
}
