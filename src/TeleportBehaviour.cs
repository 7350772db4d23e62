/// <summary>
/// A ground tile that does not block. The builder pairs it with a target teleport. When executed,
/// it does nothing if the target cell's obstacle layer is occupied. Otherwise it raises the event,
/// moves the invoker to the target position, adds it to the map there, and lets any star at that
/// position act on it.
/// </summary>
public class TeleportBehaviour : TileBehaviour
{
    private TileModel targetTile;

    public TeleportBehaviour(TileModel tile, MapModel map) : base(tile, map)
    {
        isObstacle = false;
    }

    public TileModel TargetTile
    {
        get { return targetTile; }
        set { targetTile = value; }
    }

    public override void Execute()
    {
        if (mapModel.GetObstacleLayerTile(targetTile.position.x, targetTile.position.y) != null)
        {
            return;
        }

        TileBehaviourEvent(invoker, tileModel);

        mapModel.PopTile(invoker.position);
        invoker.position = targetTile.position;
        mapModel.AddTile(invoker);

        Star star = mapModel.PeekStar(invoker.position);
        if (star != null)
        {
            star.OnAction(invoker);
        }
    }
}
