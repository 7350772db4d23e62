/*
 * Creates tile models from a type and a position. Each gets the matching behaviour, movable tiles
 * also get continuous movement, and the tile is then registered on the map's obstacle or ground
 * layer. Players and muted players are also registered as player tiles, and stars go to a separate
 * star layer. Direction and tunnel tiles take their direction from the first additional-data
 * value, and teleports are paired in the order they are built.
 */
using System;

public class TileBuilder
{
    private readonly MapModel mapModel;
    /// <summary>
    /// Holds the first teleport built since construction. It is never cleared after pairing, so
    /// each later teleport also links with that first one and becomes its new target.
    /// </summary>
    private TileModel teleportTile;

    public TileBuilder(MapModel map)
    {
        mapModel = map;
        Initialize();
    }

    private void Initialize()
    {
        teleportTile = null;
    }

    /// <summary>
    /// Direction and tunnel types read additionalData[0], so callers must pass at least one value
    /// for them; every other type ignores it. An unhandled type throws.
    /// </summary>
    public void BuildTile(int id, TileType tileType, Point2D position, params Point2D[] additionalData)
    {
        switch (tileType)
        {
            case TileType.Player:
                BuildPlayerTile(id, position);
                break;
            case TileType.Muted:
                BuildMutedPlayerTile(id, position);
                break;
            case TileType.Movable:
                BuildMovableObstacleTile(id, position);
                break;
            case TileType.Destructible:
                BuildDestructibleObstacleTile(id, position);
                break;
            case TileType.Immovable:
                BuildImmovableObstacleTile(id, position);
                break;
            case TileType.Objective:
                BuildObjectiveTile(id, position);
                break;
            case TileType.Teleport:
                BuildTeleportTile(id, position);
                break;
            case TileType.Direction:
                BuildDirectionChangeTile(id, position, additionalData[0]);
                break;
            case TileType.Tunnel:
                BuildTunnelTile(id, position, additionalData[0]);
                break;
            case TileType.Star:
                BuildStar(id, position);
                break;
            default:
                throw new Exception("Wrong tile type specified!");
        }
    }

    private void BuildPlayerTile(int id, Point2D position)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Player);

        TileBehaviour behaviour = new PlayerTileBehaviour(tileModel, mapModel);
        tileModel.tileBehaviour = behaviour;

        // Players get continuous movement at build time so they can move from the start.
        TileMovement movement = new ContinousMovement(tileModel, mapModel);
        tileModel.tileMovement = movement;

        mapModel.AddTileToObstacleLayer(tileModel);
        mapModel.AddPlayerTile(tileModel);
    }

    private void BuildMutedPlayerTile(int id, Point2D position)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Muted);
        // No movement is attached here. MutedPlayerTileBehaviour.Execute adds it later.
        TileBehaviour behaviour = new MutedPlayerTileBehaviour(tileModel, mapModel);
        tileModel.tileBehaviour = behaviour;
        mapModel.AddTileToObstacleLayer(tileModel);
        mapModel.AddPlayerTile(tileModel);
    }
    
    private void BuildObjectiveTile(int id, Point2D position)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Objective);
        TileBehaviour behaviour = new ObjectiveBehaviour(tileModel, mapModel);
        tileModel.tileBehaviour = behaviour;
        // Objectives sit on the ground layer, beneath whatever occupies the obstacle layer of the
        // cell.
        mapModel.AddTileToGroundLayer(tileModel);
    }

    private void BuildDestructibleObstacleTile(int id, Point2D position)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Destructible);

        TileBehaviour behaviour = new DestructibleObstacleBehaviour(tileModel, mapModel);
        tileModel.tileBehaviour = behaviour;
        mapModel.AddTileToObstacleLayer(tileModel);
    }

    private void BuildImmovableObstacleTile(int id, Point2D position)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Immovable);

        TileBehaviour behaviour = new ImmovableObstacleBehaviour(tileModel, mapModel);
        tileModel.tileBehaviour = behaviour;
        mapModel.AddTileToObstacleLayer(tileModel);
    }

    private void BuildMovableObstacleTile(int id, Point2D position)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Movable);

        TileBehaviour behaviour = new MovableObstacleBehaviour(tileModel, mapModel);
        tileModel.tileBehaviour = behaviour;

        // Movable obstacles need a movement so that MovableObstacleBehaviour can drive them when
        // pushed.
        TileMovement movement = new ContinousMovement(tileModel, mapModel);
        tileModel.tileMovement = movement;
        mapModel.AddTileToObstacleLayer(tileModel);
    }

    private void BuildTeleportTile(int id, Point2D position)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Teleport);

        TileBehaviour behaviour = new TeleportBehaviour(tileModel, mapModel);
        tileModel.tileBehaviour = behaviour;

        // For example, if teleports A and B are built in that order, A is stored first. When B is
        // built, A targets B and B targets A.
        if (teleportTile == null)
        {
            teleportTile = tileModel;
        }
        else
        {
            ((TeleportBehaviour)teleportTile.tileBehaviour).TargetTile = tileModel;
            ((TeleportBehaviour)tileModel.tileBehaviour).TargetTile = teleportTile;
        }

        mapModel.AddTileToGroundLayer(tileModel);
    }

    private void BuildDirectionChangeTile(int id, Point2D position, Point2D direction)
    {
        TileModel tileModel = new TileModel(id, position, TileType.Direction);

        TileBehaviour behaviour = new DirectionChangeBehaviour(tileModel, mapModel, direction);
        tileModel.tileBehaviour = behaviour;

        mapModel.AddTileToGroundLayer(tileModel);
    }

    private void BuildTunnelTile(int id, Point2D position, Point2D direction)
    {
        // Any direction other than right or up is flipped with Opposite, because TunnelBehaviour
        // throws for anything other than those two.
        if (direction != Point2D.right && direction != Point2D.up)
        {
            direction = direction.Opposite();
        }

        TileModel tileModel = new TileModel(id, position, TileType.Tunnel);

        TileBehaviour behaviour = new TunnelBehaviour(tileModel, mapModel, direction);
        tileModel.tileBehaviour = behaviour;


        mapModel.AddTileToGroundLayer(tileModel);
    }

    private void BuildStar(int id, Point2D position)
    {
        // Stars are not tile models. They are stored on the map's star layer.
        Star star = new Star(id, position, mapModel);
       
        mapModel.AddStar(star);
    }
}
