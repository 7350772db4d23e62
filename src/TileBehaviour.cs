/*
 * Base class for what a tile does when another tile reaches it. AddToQueue records the invoker
 * before queuing, so that Execute can act on that invoker later.
 */
using UnityEngine.Events;

public abstract class TileBehaviour : TileAction
{
    public UnityAction<TileModel, TileModel> TileBehaviourEvent;

    protected TileModel invoker;
    /// <summary>
    /// Behaviours block by default. Ground tiles that can be walked through clear this flag in
    /// their constructors.
    /// </summary>
    protected bool isObstacle = true;

    protected TileBehaviour(TileModel tile, MapModel map) : base(tile, map) {}

    /// <summary>
    /// The base version ignores the direction.
    /// </summary>
    public virtual bool IsObstacle(Point2D direction)
    {
        return isObstacle;
    }

    public virtual Point2D GetAdditionalData()
    {
        return Point2D.minusOne;
    }

    public virtual void AddToQueue(TileModel invoker)
    {
        this.invoker = invoker;
        AddToQueue();
    }
}
