/*
 * Checks a level's tile data for teleport and direction layouts. Verify returns true or throws: a
 * teleport count other than 0 or 2 throws, while layouts that may loop only log warnings.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LevelConsistencyVeryfier
{
    public static bool Verify(List<TileData> tileDataList)
    {
        VerifyTeleport(GetTileDataByType(TileType.Teleport, tileDataList));
        VerifyDirection(GetTileDataByType(TileType.Direction, tileDataList));

        return true;
    }

    public static bool Verify(LevelObject level)
    {
        return Verify(level.tileData);
    }

    /// <summary>
    /// Teleports must come as a single pair. A pair in the same row or column, such as (1,4) and
    /// (1,7), only logs a warning.
    /// </summary>
    static bool VerifyTeleport(List<TileData> tileDataList)
    {
        if (tileDataList.Count != 0 && tileDataList.Count != 2)
        {
            throw new System.Exception("Only 0 or 2 teleport tile allowed!");
        }

        if (tileDataList.Count == 0)
        {
            return true;
        }
        else
        {
            if (tileDataList[0].position.x == tileDataList[1].position.x ||
                tileDataList[0].position.y == tileDataList[1].position.y)
            {
                Debug.LogWarning("Teleport tiles in one row or column! Infinite loop possibility");
            }
        }

        return true;
    }

    /// <summary>
    /// Compares every ordered pair of direction tiles that share a row or column. It warns when one
    /// tile's additionalData equals the Opposite of the other's, and does not check whether the two
    /// tiles face each other.
    /// </summary>
    static bool VerifyDirection(List<TileData> tileDataList)
    {
        for (int i = 0; i < tileDataList.Count; i++)
        {
            for (int j = 0; j < tileDataList.Count; j++)
            {
                if (i == j)
                    continue;

                if (tileDataList[i].position.x == tileDataList[j].position.x ||
                    tileDataList[i].position.y == tileDataList[j].position.y)
                {
                    if (tileDataList[i].additionalData == tileDataList[j].additionalData.Opposite())
                    {
                        Debug.LogWarning("Opposite direction tiles in one row or column! Infinite loop possibility");
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Returns a new list of the entries of the given type, in their original order.
    /// </summary>
    private static List<TileData> GetTileDataByType(TileType type, List<TileData> tileDataList)
    {
        var returnList = new List<TileData>();

        foreach (var data in tileDataList)
        {
            if (data.tileType == type)
            {
                returnList.Add(data);
            }
        }

        return returnList;
    }
}
