/// <summary>
/// Button view carrying the pack ID its mediator starts in demo mode.
/// </summary>
public class TryItButton : WTFButtonView {

    public int packID;
}
