/// <summary>
/// Base class for queued tile actions. It holds the tile, the map and the shared action queue, and
/// AddToQueue appends the action itself, so the queue must be assigned before anything is queued.
/// </summary>
public abstract class TileAction{
    protected TileModel tileModel;   
    protected MapModel mapModel;
    protected ActionQueue actionQueue;

    protected TileAction(TileModel tileModel, MapModel mapModel)
    {
        this.tileModel = tileModel;
        this.mapModel = mapModel;
    }

    public ActionQueue ActionQueue { set { actionQueue = value; } }

    public abstract void Execute();

    protected virtual void AddToQueue()
    {
        actionQueue.Add(this);
    }
}
