/// <summary>
/// Raises the behaviour event and stops the tile that ran into this one.
/// </summary>
public class ImmovableObstacleBehaviour : TileBehaviour
{
	public ImmovableObstacleBehaviour(TileModel tile, MapModel map) : base(tile, map) { }

    public override void Execute()
    {
        TileBehaviourEvent(invoker, tileModel);
        invoker.Stop();
    }
}
