/// <summary>
/// Back to the menu. On a result window (resultScreen) the menu opens on what comes next.
/// </summary>
public class MenuButton : WTFButtonView
{
    public bool resultScreen;
}
