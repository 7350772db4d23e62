/// <summary>
/// The edge a SidePanel slides to when hidden.
/// </summary>
public enum SidePanelPlacement
{
    Top = 0,
    Bottom = 1,
    Left = 2,
    Right = 3
}
