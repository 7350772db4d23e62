/*
 * A grid of TileLayers indexed [x][y], plus a list of player tiles and a list of stars. Initialize
 * must run after the constructor and before any add or lookup. Peek, pop, star and ground lookups
 * return null outside the map, while GetTileLayers, GetObstacleLayerTile and the Add methods index
 * the grid directly.
 */
using System.Collections.Generic;

public class MapModel
{
    public Point2D size;
    List<List<TileLayers<TileModel>>> tileMatrix;

    List<TileModel> playerTiles;
    List<Star> stars;

    public MapModel(Point2D size)
    {
        this.size = size;
    }

    public Point2D Size => size;

    /// <summary>
    /// Creates size.x columns of size.y empty cells and resets both lists.
    /// </summary>
    public void Initialize()
    {
        tileMatrix = new List<List<TileLayers<TileModel>>>();
        playerTiles = new List<TileModel>();
        stars = new List<Star>();

        for (var i = 0; i < size.x; i++)
        {
            tileMatrix.Add(new List<TileLayers<TileModel>>());

            for (var j = 0; j < size.y; j++)
            {
                tileMatrix[i].Add(new TileLayers<TileModel>());
            }
        }
    }

    /// <summary>
    /// Valid coordinates run from 0 to size-1 on each axis.
    /// </summary>
    public bool CheckIfOutOfMapBoundary(Point2D position)
    {
        if (position.x >= size.x || position.x < 0 || position.y >= size.y || position.y < 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pushes the tile onto the cell at its own position.
    /// </summary>
    public void AddTile(TileModel tile)
    {
        tileMatrix[tile.position.x][tile.position.y].Push(tile);
    }

    public void AddTileToGroundLayer(TileModel tile)
    {
        tileMatrix[tile.position.x][tile.position.y].GroundLayer = tile;
    }

    public void AddTileToObstacleLayer(TileModel tile)
    {
        tileMatrix[tile.position.x][tile.position.y].ObstacleLayer = tile;
    }

    public void AddPlayerTile(TileModel tile)
    {
        playerTiles.Add(tile);
    }

    public void DeletePlayerTile(TileModel tile)
    {
        DeleteTileFromList(tile, playerTiles);
    }

    /// <summary>
    /// Matches entries by ID, not by reference.
    /// </summary>
    public void DeleteTileFromList(TileModel tile, List<TileModel> list)
    {
        for (var i = 0; i < list.Count; i++)
        {
            if (list[i].ID == tile.ID)
            {
                list.RemoveAt(i);
            }
        }
    }

    public bool CheckIfPlayerTilesEmpty()
    {
        if (playerTiles.Count == 0)
        {
            return true;
        }

        return false;
    }

    public TileLayers<TileModel> GetTileLayers(int x, int y)
    {
        return tileMatrix[x][y];
    }

    public TileModel GetGroundLayerTile(int x, int y)
    {
        if (CheckIfOutOfMapBoundary(new Point2D(x, y)))
        {
            return null;
        }

        return tileMatrix[x][y].GroundLayer;
    }

    public TileModel GetObstacleLayerTile(int x, int y)
    {
        return tileMatrix[x][y].ObstacleLayer;
    }

    /// <summary>
    /// Linear search that returns the first matching ID, or null if there is none.
    /// </summary>
    public TileModel GetPlayerTileByID(int ID)
    {
        foreach (var tile in playerTiles)
        {
            if (tile.ID == ID)
            {
                return tile;
            }
        }

        return null;
    }

    public TileModel PopTile(Point2D position)
    {
        if (CheckIfOutOfMapBoundary(position))
        {
            return null;
        }

        return tileMatrix[position.x][position.y].Pop();
    }

    public TileModel PeekTile(Point2D position)
    {
        if (CheckIfOutOfMapBoundary(position))
        {
            return null;
        }

        return tileMatrix[position.x][position.y].Peek();
    }

    public Star PeekStar(Point2D position)
    {
        if (CheckIfOutOfMapBoundary(position))
        {
            return null;
        }

        return tileMatrix[position.x][position.y].starLayer;
    }

    /// <summary>
    /// The cell's star is cleared only when a star with the same ID is found in the list, but the
    /// star read from the cell is returned either way.
    /// </summary>
    public Star PopStar(Point2D position)
    {
        var star = PeekStar(position);

        if (star != null)
        {
            for (int i = 0; i < stars.Count; i++)
            {
                if (stars[i].ID == star.ID)
                {
                    stars.RemoveAt(i);
                    tileMatrix[position.x][position.y].starLayer = null;
                }
            }
        }

        return star;
    }

    /// <summary>
    /// The star is tracked in the list and placed in its cell's star layer.
    /// </summary>
    public void AddStar(Star star)
    {
        stars.Add(star);
        tileMatrix[star.position.x][star.position.y].starLayer = star;
    }
}
