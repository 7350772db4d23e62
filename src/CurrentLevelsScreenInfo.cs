/// <summary>
/// How the menu's levels screen reopens after a scene load.
/// </summary>
public class CurrentLevelsScreenInfo
{
    public int lastPackID;

    /// <summary>
    /// Opens on the levels screen when true, on the main menu otherwise.
    /// </summary>
    public bool levelsLoaded;
}
