/// <summary>
/// When hit, a movable obstacle takes on the invoker's direction and runs its own movement straight
/// away, unless that movement is locked. If it was softly stopped, the lock is released first. If
/// it is still locked, the invoker stops, and a movable invoker receives this tile's soft-stop
/// flag. AddToQueue ignores further hits while this tile is already marked for movement, so the
/// same push is never queued twice.
/// </summary>
public class MovableObstacleBehaviour : TileBehaviour
{
    public MovableObstacleBehaviour(TileModel tile, MapModel map) : base(tile, map) { }

    public override void Execute()
    {
        TileBehaviourEvent(invoker, tileModel);

        if (tileModel.tileMovement.SoftlyStopped)
        {
            tileModel.tileMovement.IsMovementLocked = false;
        }

        if (!tileModel.tileMovement.IsMovementLocked)
        {
            tileModel.tileMovement.movementDirection = invoker.tileMovement.movementDirection;
            tileModel.tileMovement.MarkedForMovement = true;
            tileModel.tileMovement.Execute();
        }
        else if (invoker.Type == TileType.Movable)
        {
            invoker.Stop(tileModel.tileMovement.SoftlyStopped);
        }
        else
        {
            invoker.Stop();
        }
    }

    public override void AddToQueue(TileModel invoker)
    {
        if (!tileModel.tileMovement.MarkedForMovement)
        {
            base.AddToQueue(invoker);
        }
    }
}
