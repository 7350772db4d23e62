/*
 * Serializable, so each entry is filled in the inspector on ColorConfigProvider: one per story
 * pack in its list, plus one for endless.
 */
using UnityEngine;

/// <summary>
/// A pack's colours and tile view prefabs.
/// </summary>
[System.Serializable]
public class ColorConfig
{
    public Color fontColor;
    public Color darkBgColor;

    public TileAnimator playerPrefab;
    public TileAnimator sleeperPrefab;
    /// <summary>
    /// Holds several prefabs, where each other tile kind has exactly one.
    /// </summary>
    public TileAnimator[] immovablePrefabs;
    public TileAnimator movablePrefab;
    public TileAnimator destructiblePrefab;
    public TileAnimator objectivePrefab;
    public TileAnimator teleportPrefab;
    public TileAnimator tunnelHorizontalPrefab;
    public TileAnimator tunnelVerticalPrefab;
    public TileAnimator directionPrefab;
    public TileAnimator starPrefab;
}
