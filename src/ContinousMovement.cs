/// <summary>
/// Moves the tile one cell per execution and queues itself again until a stop locks its movement.
/// </summary>
public class ContinousMovement : TileMovement
{
    public ContinousMovement(TileModel tile, MapModel map) : base(tile, map) { }
    
    public override void Execute()
    {
        MoveOneStep();
        if (!isMovementLocked)
        {
            AddToQueue();
        }
    }
}
