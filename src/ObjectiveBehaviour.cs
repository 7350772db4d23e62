/// <summary>
/// A ground tile that does not block. When a player or muted tile reaches it, that tile is removed
/// from the map and stopped before the event is raised. Other tile types are ignored.
/// </summary>
public class ObjectiveBehaviour : TileBehaviour
{
    public ObjectiveBehaviour(TileModel tile, MapModel map) : base(tile, map)
    {
        isObstacle = false;
    }

    public override void Execute()
    {
        if (invoker.Type == TileType.Player || invoker.Type == TileType.Muted)
        {
            mapModel.PopTile(invoker.position);
            invoker.Stop();
            TileBehaviourEvent(invoker, tileModel);
        }
    }
}
