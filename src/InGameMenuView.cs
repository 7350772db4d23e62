/// <summary>
/// The in-game menu's button that opens the mode's window.
/// </summary>
public class InGameMenuView : ButtonView
{
}
