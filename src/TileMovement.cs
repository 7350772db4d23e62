/*
 * Base class for moving a tile one cell at a time. AddToQueue sets the direction and marks the
 * tile for movement, and a subclass's Execute then calls MoveOneStep. StopMovement locks the
 * movement until UnlockMovement is called, and a soft stop lets a movable obstacle release that
 * lock when it is pushed again. The four delegates report start, change of direction, completion
 * and leaving the map. They are invoked without null checks, so listeners must be attached before
 * the tile moves.
 */
using System;

public abstract class TileMovement : TileAction
{
    public delegate void TileMovementEvent(TileModel tile);

    public TileMovementEvent OnTileMovementStarted;
    public TileMovementEvent OnTileMovementChanged;
    public TileMovementEvent OnTileMovementCompleted;
    public TileMovementEvent OnTileLeftBoundary;

    public Point2D movementDirection;
    protected bool inMotion;
    protected bool isMovementLocked;
    protected bool markedForMovement;
    protected bool softlyStopped;
    

    protected TileMovement(TileModel model, MapModel map) : base(model, map) { }

    public bool MarkedForMovement
    {
        get { return markedForMovement; }
        set { markedForMovement = value; }
    }
    public virtual bool IsMovementLocked
    {
        get { return isMovementLocked; }
        set { isMovementLocked = value;  }
    }

    public bool SoftlyStopped { get { return softlyStopped; } }
    public bool InMotion { get { return inMotion; } }

    public void UnlockMovement()
    {
        isMovementLocked = false;
        softlyStopped = false;
    }

    public void ChangeMovement(Point2D direction)
    {
        movementDirection = direction;
        OnTileMovementChanged(tileModel);
    }

    /// <summary>
    /// Checks run in this order: the current cell is out of the map, a ground tile under the tile
    /// blocks the direction, movement is locked, a tunnel at the destination blocks, or an obstacle
    /// at the destination blocks. Only when all of them pass does the tile move.
    /// </summary>
    protected void MoveOneStep()
    {
        Point2D destination = tileModel.position + movementDirection;

        if (mapModel.CheckIfOutOfMapBoundary(tileModel.position))
        {
            StopMovement();
            OnTileLeftBoundary(tileModel);
            return;
        }
        
        // A ground tile under the tile that blocks the current direction, such as a tunnel crossed
        // against its axis, stops the tile and hands it to that tile's behaviour.
        if (mapModel.GetGroundLayerTile(tileModel.position.x, tileModel.position.y) != null
            && mapModel.GetGroundLayerTile(tileModel.position.x, tileModel.position.y).IsObstacle(movementDirection))
        {
            StopMovement();
            mapModel.GetGroundLayerTile(tileModel.position.x, tileModel.position.y).OnAction(tileModel);
            return;
        }

        // A locked tile stays where it is and clears its mark, so it is no longer counted as
        // waiting to move.
        if (isMovementLocked)
        {
            markedForMovement = false;
            return;
        }

        TileModel destinationObstacleTile;
        TileModel groundTile = mapModel.GetGroundLayerTile(destination.x, destination.y);
        // A tunnel that blocks from the side is checked before the obstacle layer, so the tunnel's
        // behaviour handles the hit.
        if (groundTile != null && groundTile.Type == TileType.Tunnel && groundTile.IsObstacle(movementDirection))
        {
            groundTile.OnAction(tileModel);   
            return;
        }
        
        destinationObstacleTile = mapModel.PeekTile(destination);
        if(destinationObstacleTile != null && destinationObstacleTile.IsObstacle(movementDirection))
        {
            destinationObstacleTile.OnAction(tileModel);
            return;
        }

        // The started event fires only on the first step of a run, because StopMovement resets
        // inMotion.
        if (!inMotion)
        {
            OnTileMovementStarted(tileModel);
            inMotion = true;
        }
        mapModel.PopTile(tileModel.position);
        tileModel.position = destination;

        // A star is collected as soon as the tile's position is set to the new cell.
        Star star = mapModel.PeekStar(tileModel.position);
        if (star != null)
        {
            star.OnAction(tileModel);
        }

        // The destination tile did not block, so the mover is added to the cell with AddTile and
        // that tile's behaviour is queued with the mover, which lets it redirect or teleport the
        // mover.
        if (destinationObstacleTile != null)
        {
            mapModel.AddTile(tileModel); 
            destinationObstacleTile.OnAction(tileModel);
            return;
        }
        
        //Check if tile has not moved beyond boundary
        if (mapModel.CheckIfOutOfMapBoundary(destination))
        {
            StopMovement();
            OnTileLeftBoundary(tileModel);
            return;
        }
        
        // Only an in-bounds move into a cell with no occupant reaches this point, and it places
        // the tile on the obstacle layer.
        mapModel.AddTileToObstacleLayer(tileModel);  
    }

    /// <summary>
    /// The completed event fires only if the tile had been moving. The tile is then locked and
    /// unmarked, and softly records whether this was a soft stop.
    /// </summary>
    public void StopMovement(bool softly = false)
    {
        if (inMotion)
        {
            OnTileMovementCompleted(tileModel);
        }

        inMotion = false;
        isMovementLocked = true;
        markedForMovement = false;
        softlyStopped = softly;
    }
    
    public virtual void AddToQueue(Point2D direction)
    {
        markedForMovement = true;
        movementDirection = direction;
        AddToQueue();
    }
}
