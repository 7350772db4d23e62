/// <summary>
/// A click opens the mode's window, as the subclass for the mode says.
/// </summary>
public class InGameMenuMediator : ButtonMediator<InGameMenuView>
{
    [Inject] public WindowFactory windowFactory { get; set; }

    protected override void OnClick()
    {
        ShowWindow();
    }

    protected virtual void ShowWindow()
    {
    }
}
