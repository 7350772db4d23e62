/// <summary>
/// Opens the hints menu, or closes it when it is open.
/// </summary>
public class StoryHintsButtonMediator : ButtonMediator<StoryHintsButtonView>
{
    protected override void OnClick()
    {
        if (view.hintsMenu.isOpen)
            view.hintsMenu.HideMenu();
        else
            view.hintsMenu.ShowMenu();
    }
}
