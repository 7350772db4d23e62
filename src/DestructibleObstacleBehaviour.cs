/// <summary>
/// When executed, it raises the behaviour event, removes this tile from its map cell, and then
/// stops the tile that hit it.
/// </summary>
public class DestructibleObstacleBehaviour : TileBehaviour
{
    public DestructibleObstacleBehaviour(TileModel tile, MapModel map) : base(tile, map)
    {
    }

    public override void Execute()
    {
        TileBehaviourEvent(invoker, tileModel);
        mapModel.PopTile(tileModel.position);
        invoker.Stop();
    }
}
