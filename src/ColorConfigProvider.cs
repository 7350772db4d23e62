using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the ColorConfig of a story pack, of endless mode, or of the level being played.
/// </summary>
public class ColorConfigProvider : MonoBehaviour
{
    public List<ColorConfig> packConfigs;
    public ColorConfig endlessConfig;

    [Inject] public CurrentGameplayInfo gameplayInfo { get; set; }

    /// <summary>
    /// A pack ID out of range, such as -1, takes the nearest pack.
    /// </summary>
    public ColorConfig GetConfig(int packID)
    {
        return packConfigs[MathInt.Clamp(packID, 0, packConfigs.Count - 1)];
    }

    public ColorConfig GetConfig()
    {
        if (gameplayInfo.mode == GameplayMode.Endless)
            return endlessConfig;
        return GetConfig(gameplayInfo.storyLvlIDs.first);
    }

    public Color GetEndlessColor()
    {
        return endlessConfig.fontColor;
    }
}
