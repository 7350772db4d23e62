/*
 * Data for level assets. A level holds its tile data and four solutions, one for each star count
 * from 0 to 3, each with its hint steps.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelSolution
{
    public List<HintMoveData> hints;
    /// <summary>
    /// New solutions start out available.
    /// </summary>
    public bool available = true;
}

[System.Serializable]
public class LevelSolutions
{
    public LevelSolution zero;
    public LevelSolution one;
    public LevelSolution two;
    public LevelSolution three;
}

public class LevelObject : ScriptableObject
{
    public string levelName;
    public int packID;
    public int levelID;

    public List<TileData> tileData;

    public LevelSolutions solutions;

    /// <summary>
    /// Indices 0 to 3 map to zero to three; any other index throws.
    /// </summary>
    public LevelSolution GetSolution(int index)
    {
        switch (index)
        {
            case 0:
                return solutions.zero;
            case 1:
                return solutions.one;
            case 2:
                return solutions.two;
            case 3:
                return solutions.three;
        }

        throw new System.Exception("Invalid solution index!");
    }
}
