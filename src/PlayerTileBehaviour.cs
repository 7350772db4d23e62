/// <summary>
/// Stops the tile that hits a player, and does so softly if this player is moving at that moment.
/// It then raises the event.
/// </summary>
public class PlayerTileBehaviour : TileBehaviour
{
	public PlayerTileBehaviour(TileModel tile, MapModel map) : base(tile, map) { }
    
    public override void Execute()
    {
        invoker.Stop(tileModel.tileMovement.InMotion);
        TileBehaviourEvent(invoker, tileModel);
    }
}
