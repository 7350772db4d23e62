using UnityEngine.UI;

/// <summary>
/// A level on the levels screen.
/// </summary>
public class LevelBtnView : ButtonView
{
    public int packID;
    public int levelID;
    public Text label;
}
