/*
 * Builds the views for a map. For each cell it reads the obstacle layer, the ground layer and the
 * star, creates each one from the pack's colour config, places it at the tile's position under the
 * parent and stores it by the model's ID. Dictionary.Add throws when two of these share an ID.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using strange.extensions.signal.impl;
using UnityEngine;
using ArrayExtensions;

public class TileViewFactory : MonoBehaviour
{
    [Inject] public ColorConfigProvider configProvider { get; set; }

    public Dictionary<int, TileAnimator> CreateTilesFromMapModel(MapModel map, int packID, Transform parent)
    {
        var viewData = new Dictionary<int, TileAnimator>();

        var size = map.Size;
        // Prefabs come from the config for the given pack.
        var config = configProvider.GetConfig(packID);

        for (var x = 0; x < size.x; x++)
        {
            for (var y = 0; y < size.y; y++)
            {
                var tile = map.GetTileLayers(x, y).ObstacleLayer;

                if (tile != null)
                {
                    var tileAnimator = CreateTile(tile,
                        GameplayUtils.GetTilePosition(tile.position), parent, config);
                    tileAnimator.ID = tile.ID;
                    viewData.Add(tile.ID, tileAnimator);
                }

                tile = map.GetTileLayers(x, y).GroundLayer;

                if (tile != null)
                {
                    var tileAnimator = CreateTile(tile, GameplayUtils.GetTilePosition(tile.position), parent, config);
                    tileAnimator.ID = tile.ID;
                    viewData.Add(tile.ID, tileAnimator);
                }

                var star = map.GetTileLayers(x, y).starLayer;

                if (star != null)
                {
                    var tileAnimator = CreateStar(GameplayUtils.GetTilePosition(star.position), parent, config);
                    tileAnimator.ID = star.ID;
                    viewData.Add(star.ID, tileAnimator);
                }
            }
        }

        return viewData;
    }

    /// <summary>
    /// Picks a prefab by tile type; tunnel and direction tiles also read their direction from their
    /// behaviour.
    /// </summary>
    private TileAnimator CreateTile(TileModel tileModel, Vector3 position, Transform parent, ColorConfig config)
    {
        switch (tileModel.Type)
        {
            case TileType.Player:
                return CreatePlayer(position, parent, config);
            case TileType.Immovable:
                return CreateImmovable(position, parent, config);
            case TileType.Movable:
                return CreateMovable(position, parent, config);
            case TileType.Muted:
                return CreateSleeper(position, parent, config);
            case TileType.Destructible:
                return CreateDestructible(position, parent, config);
            case TileType.Objective:
                return CreateObjective(position, parent, config);
            case TileType.Teleport:
                return CreateTeleport(position, parent, config);
            case TileType.Tunnel:
                return CreateTunnel(position, parent, (tileModel.tileBehaviour as TunnelBehaviour).Direction, config);
            case TileType.Direction:
                return CreateDirection(position, parent, (tileModel.tileBehaviour as DirectionChangeBehaviour).Direction,
                    config);
        }

        // Tile types not listed above give null.
        return null;
    }

    private TileAnimator CreatePlayer(Vector3 position, Transform parent, ColorConfig config)
    {
        return Instantiate(config.playerPrefab, position, parent);
    }

    private TileAnimator CreateImmovable(Vector3 position, Transform parent, ColorConfig config)
    {
        // One of the immovable prefabs is picked at random, so these views can differ between
        // builds.
        return Instantiate(config.immovablePrefabs.GetRandomElement(), position, parent);
    }

    private TileAnimator CreateMovable(Vector3 position, Transform parent, ColorConfig config)
    {
        return Instantiate(config.movablePrefab, position, parent);
    }

    private TileAnimator CreateSleeper(Vector3 position, Transform parent, ColorConfig config)
    {
        return Instantiate(config.sleeperPrefab, position, parent);
    }

    private TileAnimator CreateDestructible(Vector3 position, Transform parent, ColorConfig config)
    {
        return Instantiate(config.destructiblePrefab, position, parent);
    }

    private TileAnimator CreateObjective(Vector3 position, Transform parent, ColorConfig config)
    {
        return Instantiate(config.objectivePrefab, position, parent);
    }

    private TileAnimator CreateTeleport(Vector3 position, Transform parent, ColorConfig config)
    {
        return Instantiate(config.teleportPrefab, position, parent);
    }

    /// <summary>
    /// Left or right gives the horizontal prefab; any other direction gives the vertical one.
    /// </summary>
    private TileAnimator CreateTunnel(Vector3 position, Transform parent, Point2D direction, ColorConfig config)
    {
        var horizontal = direction == Point2D.left || direction == Point2D.right;
        return Instantiate(horizontal ? config.tunnelHorizontalPrefab : config.tunnelVerticalPrefab, position,
            parent);
    }

    private TileAnimator CreateDirection(Vector3 position, Transform parent, Point2D direction, ColorConfig config)
    {
        // The direction prefab is expected to carry a DirectionAnimator, which is then turned to
        // face the tile's direction.
        var ta = Instantiate(config.directionPrefab, position, parent);

        (ta as DirectionAnimator).SetDirection(direction.ToDirection());

        return ta;
    }

    private TileAnimator CreateStar(Vector3 position, Transform parent, ColorConfig config)
    {
        return Instantiate(config.starPrefab, position, parent);
    }

    /// <summary>
    /// Spawns the prefab with no rotation, then sets the same vector as the local position, so the
    /// position is relative to the parent. For example, with the parent at (10,0,0) and no rotation
    /// or scale, (1,2,0) ends up at world (11,2,0).
    /// </summary>
    private static TileAnimator Instantiate(TileAnimator prefab, Vector3 position, Transform parent)
    {
        var ta =
            UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity, parent);

        ta.transform.localPosition = position;
        return ta;
    }
}
