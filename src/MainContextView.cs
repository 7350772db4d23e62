using VELREVEL.Strange;

/// <summary>
/// Root of the Main scene.
/// </summary>
public class MainContextView : BIContextView<MainContext>
{
}
