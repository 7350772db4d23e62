/// <summary>
/// A click loads the menu, passing the view's resultScreen flag.
/// </summary>
public class MenuButtonMediator : ButtonMediator<MenuButton>
{
    [Inject] public LoadMenuSignal loadMenuSignal { get; set; }

    protected override void OnClick()
    {
        loadMenuSignal.Dispatch(view.resultScreen);
    }
}
