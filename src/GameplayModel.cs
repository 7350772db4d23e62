/*
 * Runs one play session on a MapModel. At construction it walks every cell, gives each tile the
 * one shared ActionQueue, and hooks behaviour, objective, muted-player, continuous-movement and
 * star events to its handlers. HandlePlayerMovementInput is the entry for each move: it refreshes
 * the top tiles, clears the movement log, starts the chosen tile's move and runs the queue to
 * completion. While the queue runs, the handlers append TileMovementData, drop player tiles that
 * reach an objective or leave the map, count stars and raise the won and lost callbacks. After the
 * run, unless the model is muted, the log is handed to OnMoveCompleted.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GameplayModel
{
    /// <summary>
    /// Receives the tileMovementData list itself rather than a copy, so a listener that keeps it
    /// sees it cleared at the start of the next move.
    /// </summary>
    public UnityAction<List<TileMovementData>> OnMoveCompleted;
    public UnityAction<int, int> OnGameplayWon;
    public UnityAction OnGameplayLost;

    /// <summary>
    /// A single queue shared by every tile through SetQueue, so actions from all tiles in one move
    /// run in one ordered pass.
    /// </summary>
    private ActionQueue actionQueue;

    private readonly MapModel mapModel;
    private int starsCollected;
    private int maximumStarsCount;
    /// <summary>
    /// When true, moves are still simulated but OnMoveCompleted is never raised.
    /// </summary>
    private readonly bool muted;

    /// <summary>
    /// CheckVictory dispatches this only when it is set, so the model also works when nothing is
    /// injected.
    /// </summary>
    [Inject]
    public LevelCompletedSignal levelCompletedSignal { get; set; }

    public MapModel MapModel
    {
        get { return mapModel; }
    }

    /// <summary>
    /// The log for the current move. Each entry pairs an origin tile ID with a target ID; the
    /// target is -1 when the tile left the map.
    /// </summary>
    private List<TileMovementData> tileMovementData = new List<TileMovementData>();

    public GameplayModel(MapModel map, bool muted = false)
    {
        mapModel = map;
        this.muted = muted;

        // Subscriptions are made only here, so tiles added to the map after construction are not
        // hooked.
        Initialize();
    }

    /// <summary>
    /// The level counts as won only when no player tiles remain. The signal and the callback both
    /// receive the pair (stars collected, stars on the map).
    /// </summary>
    private void CheckVictory()
    {
        if (mapModel.CheckIfPlayerTilesEmpty())
        {
            if (levelCompletedSignal != null)
            {
                levelCompletedSignal.Dispatch(new Tuple<int, int>(starsCollected, maximumStarsCount));
            }

            if (OnGameplayWon != null)
            {
                OnGameplayWon.Invoke(starsCollected, maximumStarsCount);
            }
        }
    }

    private void Initialize()
    {
        actionQueue = new ActionQueue();

        starsCollected = 0;
        maximumStarsCount = 0;
        HandleTileAction();
    }

    /// <summary>
    /// Visits every cell once. Each layer tile gets behaviour hooks and movement hooks, and each
    /// star is subscribed and counted, so a map with 3 stars gives maximumStarsCount = 3.
    /// </summary>
    private void HandleTileAction()
    {
        for (var x = 0; x < mapModel.Size.x; x++)
        {
            for (var y = 0; y < mapModel.Size.y; y++)
            {
                var tileLayers = mapModel.GetTileLayers(x, y);

                foreach (var tile in tileLayers.ToArray())
                {
                    HandleBehaviour(tile);
                    // HandleMovement ignores its invoker argument, so null is passed here.
                    HandleMovement(null, tile);
                }

                if (tileLayers.starLayer != null)
                {
                    tileLayers.starLayer.OnStarCollected += HandleStarCollected;
                    maximumStarsCount++;
                }
            }
        }
    }

    /// <summary>
    /// Null layers are skipped. Objective and muted-player behaviours get extra handlers, and the
    /// general subscription at the end is added on top of those.
    /// </summary>
    private void HandleBehaviour(TileModel tile)
    {
        if (tile == null)
        {
            return;
        }

        tile.SetQueue(actionQueue);

        var objectiveBehaviour = tile.tileBehaviour as ObjectiveBehaviour;

        if (objectiveBehaviour != null)
        {
            objectiveBehaviour.TileBehaviourEvent += HandleObjectiveAction;
        }

        var mutingPlayerBehaviour = tile.tileBehaviour as MutedPlayerTileBehaviour;

        if (mutingPlayerBehaviour != null)
        {
            mutingPlayerBehaviour.TileBehaviourEvent += HandleMovement;
        }

        if (tile.tileBehaviour != null)
        {
            tile.tileBehaviour.TileBehaviourEvent += ReceiveTileBehaviourEvent;
        }
    }

    /// <summary>
    /// Logs a contact at the invoker's current position. When the target is a teleport, a second
    /// entry follows that points at the paired tile. For example, player 5 hitting teleport 8,
    /// whose pair is tile 9 at (2,3), logs 5→8 and then 5→9 at (2,3) with teleport set.
    /// </summary>
    private void ReceiveTileBehaviourEvent(TileModel invoker, TileModel target)
    {
        if (invoker == null || target == null)
        {
            return;
        }

        var data = new TileMovementData
        {
            origininID = invoker.ID,
            targetID = target.ID,
            targetPosition = invoker.position,
            direction = invoker.tileMovement.movementDirection,
            teleport = false
        };

        tileMovementData.Add(data);

        if (target.Type == TileType.Teleport)
        {
            data = new TileMovementData
            {
                origininID = invoker.ID,
                targetID = (target.tileBehaviour as TeleportBehaviour).TargetTile.ID,
                targetPosition = (target.tileBehaviour as TeleportBehaviour).TargetTile.position,
                direction = invoker.tileMovement.movementDirection,
                teleport = true
            };

            tileMovementData.Add(data);
        }
    }

    /// <summary>
    /// Every target gets the shared queue. Only ContinousMovement tiles get their movement and
    /// boundary events hooked.
    /// </summary>
    private void HandleMovement(TileModel invoker, TileModel target)
    {
        if (target == null)
        {
            return;
        }

        target.SetQueue(actionQueue);

        var continousMovement = target.tileMovement as ContinousMovement;

        if (continousMovement != null)
        {
            continousMovement.OnTileMovementStarted += HandleTileMovementStarted;
            continousMovement.OnTileMovementChanged += HandleTileMovementChanged;
            continousMovement.OnTileMovementCompleted += HandleTileMovementCompleted;
            continousMovement.OnTileLeftBoundary += HandleTileLeftBoundary;
        }
    }

    /// <summary>
    /// Calls Refresh on the top tile of each cell only, as returned by PeekTile; tiles lower in a
    /// stack are not refreshed.
    /// </summary>
    private void UnlockMovement()
    {
        for (var x = 0; x < mapModel.Size.x; x++)
        {
            for (var y = 0; y < mapModel.Size.y; y++)
            {
                var tile = mapModel.PeekTile(new Point2D(x, y));

                if (tile != null)
                {
                    tile.Refresh();
                }
            }
        }
    }

    private void PreparePlayerMovementData()
    {
        if (OnMoveCompleted != null)
        {
            OnMoveCompleted.Invoke(tileMovementData);
        }
    }

    private void HandleTileMovementStarted(TileModel tile)
    {
    }

    private void HandleTileMovementChanged(TileModel tile)
    {
    }

    private void HandleTileMovementCompleted(TileModel tile)
    {
    }

    /// <summary>
    /// Any tile that leaves the map is dropped from the player list, which has no effect for
    /// non-player tiles, and is logged with targetID -1. Only Player or Muted tiles leaving the map
    /// lose the game.
    /// </summary>
    private void HandleTileLeftBoundary(TileModel tile)
    {
        mapModel.DeletePlayerTile(tile);

        var data = new TileMovementData
        {
            origininID = tile.ID,
            targetID = -1,
            targetPosition = tile.position,
            direction = tile.tileMovement.movementDirection,
            teleport = false
        };

        tileMovementData.Add(data);

        if (tile.Type == TileType.Player || tile.Type == TileType.Muted)
        {
            if (OnGameplayLost != null)
            {
                OnGameplayLost.Invoke();
            }
        }
    }

    /// <summary>
    /// The tile must be removed before CheckVictory, because victory means the player list is
    /// empty.
    /// </summary>
    private void HandleObjectiveAction(TileModel invoker, TileModel target)
    {
        mapModel.DeletePlayerTile(invoker);

        CheckVictory();
    }

    /// <summary>
    /// Counts the star and logs it with the star's ID as the target.
    /// </summary>
    private void HandleStarCollected(TileModel invoker, Star target)
    {
        var data = new TileMovementData
        {
            origininID = invoker.ID,
            targetID = target.ID,
            targetPosition = invoker.position,
            direction = invoker.tileMovement.movementDirection,
            teleport = false
        };

        starsCollected++;
        tileMovementData.Add(data);
    }

    /// <summary>
    /// An ID with no matching player tile is ignored. The order matters: refresh the tiles, clear
    /// the old log, start the move, then run the queue so every chained action has finished before
    /// the log is handed out.
    /// </summary>
    public void HandlePlayerMovementInput(int tileID, Point2D direction)
    {
        var tile = mapModel.GetPlayerTileByID(tileID);

        if (tile == null)
        {
            return;
        }

        UnlockMovement();

        tileMovementData.Clear();
        tile.Move(direction);

        actionQueue.Run();

        if (!muted)
            PreparePlayerMovementData();
    }
}
