/// <summary>
/// Opens or closes the hints menu.
/// </summary>
public class StoryHintsButtonView : WTFButtonView
{
    public InGameMenu hintsMenu;
}
