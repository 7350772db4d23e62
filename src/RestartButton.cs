/// <summary>
/// Reloads the level being played.
/// </summary>
public class RestartButton : WTFButtonView
{
}
