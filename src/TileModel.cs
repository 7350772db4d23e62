/// <summary>
/// A map tile with a fixed ID and type, a position that can change, and optional behaviour and
/// movement parts. Its methods pass work on to whichever part is present and do nothing when that
/// part is missing. Without a behaviour, the tile never blocks and reports Point2D.minusOne as its
/// additional data. Moving, stopping and refreshing act only through the movement, and OnAction
/// queues the behaviour with the given invoker. SetQueue has to run before anything is queued,
/// because both parts add themselves to the queue it assigns.
/// </summary>
public class TileModel
{
    private readonly int id;
    private readonly TileType type;

    public Point2D position;
    
    public TileBehaviour tileBehaviour;
    public TileMovement tileMovement;

    public TileModel(int id, Point2D position, TileType type)
    {
        this.id = id;
        this.position = position;
        this.type = type;
    }

    public bool IsObstacle(Point2D direction)
    {
        if (tileBehaviour != null)
        {
            return tileBehaviour.IsObstacle(direction);
        }
        return false;
    }

    public TileType Type { get { return type; } }
    public int ID { get { return id;  } }

    public void SetQueue(ActionQueue actionQueue)
    {
        if (tileBehaviour != null)
        {
            tileBehaviour.ActionQueue = actionQueue;
        }
        if (tileMovement != null)
        {
            tileMovement.ActionQueue = actionQueue;
        }
    }

    public void Move(Point2D direction)
    {
        if (tileMovement != null)
        {
            tileMovement.AddToQueue(direction);
        }
    }

    public void Stop(bool softly = false)
    {
        if (tileMovement != null)
        {
            tileMovement.StopMovement(softly);
        }
    }

    public void ChangeMovement(Point2D direction)
    {
        if (tileMovement != null)
        {
            tileMovement.ChangeMovement(direction);
        }
    }


    public void Refresh()
    {
        if (tileMovement != null)
        {
            tileMovement.UnlockMovement();
        }
    }

    public void OnAction(TileModel invoker)
    {
        if (tileBehaviour != null)
        {
            tileBehaviour.AddToQueue(invoker);
        }
    }

    public Point2D GetAdditionalData()
    {
        if (tileBehaviour != null)
        {
            return tileBehaviour.GetAdditionalData();
        }

        return Point2D.minusOne;
    }
}
