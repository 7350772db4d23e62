/*
 * Converts between level assets and MapModel. Serialize turns every non-null tile in every layer
 * of each cell into TileData. Deserialize shifts the tile positions so the smallest x and y become
 * 0, sizes the map to that bounding box, and builds the tiles with TileBuilder using sequential
 * IDs.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Linq;
using ArrayExtensions;
using System;

public static class LevelSerializer
{
    public static LevelObject Serialize(List<TileData> list)
    {
        // The list is stored in the asset as is, not copied.
        return Create(list);
    }

    public static LevelObject Serialize(MapModel map)
    {
        var tileData = new List<TileData>();

        for (var x = 0; x < map.Size.x; x++)
        {
            for (var y = 0; y < map.Size.y; y++)
            {
                var tileLayers = map.GetTileLayers(x, y).ToArray();

                foreach (var tile in tileLayers)
                {
                    if (tile != null)
                    {
                        // Each tile keeps its type, position and additional data; IDs are not
                        // saved.
                        tileData.Add(new TileData(tile.Type, tile.position, tile.GetAdditionalData()));
                    }
                }
            }
        }

        return Create(tileData);
    }

    private static LevelObject Create(List<TileData> list)
    {
        var levelAsset = ScriptableObject.CreateInstance<LevelObject>();

        levelAsset.tileData = list;

        return levelAsset;
    }

    public static MapModel Deserialize(LevelObject level)
    {
        return Deserialize(level.tileData);
    }

    /// <summary>
    /// Tiles get IDs 0, 1, 2 and so on in list order, so IDs depend on the order of the entries.
    /// </summary>
    public static MapModel Deserialize(List<TileData> list)
    {
        var dataList = AdjustTileData(list);

        var mapModel = new MapModel(dataList.second);
        mapModel.Initialize();

        var builder = new TileBuilder(mapModel);

        var i = 0;
        foreach (var data in dataList.first)
        {
            // The single additionalData value is wrapped in a one-element array for the builder.
            builder.BuildTile(i++, data.tileType, data.position,
                new Point2D[] { data.additionalData });
        }

        return mapModel;
    }

    /// <summary>
    /// Shifts the given entries' positions in place, so a LevelObject's own tileData is changed
    /// too. For example, x from 3 to 5 and y from -1 to 2 give a size of (3,4), and a tile at (4,0)
    /// moves to (1,1).
    /// </summary>
    static Tuple<List<TileData>, Point2D> AdjustTileData(List<TileData> dataList)
    {
        // Each range keeps its minimum in x and its maximum in y, starting inverted so the first
        // tile sets both.
        var rangeX = new Point2D(Int32.MaxValue, Int32.MinValue);
        var rangeY = new Point2D(Int32.MaxValue, Int32.MinValue);

        foreach (var tileData in dataList)
        {
            // Get minimum and maximum x position for map.
            if (tileData.position.x < rangeX.x)
            {
                rangeX.x = tileData.position.x;
            }

            if (tileData.position.x > rangeX.y)
            {
                rangeX.y = tileData.position.x;
            }

            // Get minimum and maximum y position for map.
            if (tileData.position.y < rangeY.x)
            {
                rangeY.x = tileData.position.y;
            }

            if (tileData.position.y > rangeY.y)
            {
                rangeY.y = tileData.position.y;
            }
        }

        var x = rangeX.y - rangeX.x + 1;
        var y = rangeY.y - rangeY.x + 1;

        foreach (var tileData in dataList)
        {
            //Adjust position
            tileData.position.x -= rangeX.x;
            tileData.position.y -= rangeY.x;
        }

        return new Tuple<List<TileData>, Point2D>(dataList, new Point2D(x, y));
    }
}
