/// <summary>
/// When executed, it gives this tile continuous movement so it can move from then on. It then
/// raises the event and stops the invoker, if there is one.
/// </summary>
public class MutedPlayerTileBehaviour : PlayerTileBehaviour
{
    public MutedPlayerTileBehaviour(TileModel tile, MapModel map) : base(tile, map) { }

    public override void Execute()
    {
        tileModel.tileMovement = new ContinousMovement(tileModel, mapModel);
        TileBehaviourEvent(invoker, tileModel);
        if (invoker != null)
        {
            invoker.Stop();
        }
    }
}
