using VELREVEL.Strange;

/// <summary>
/// Root of the Gameplay scene.
/// </summary>
public class GameplayContextView : BIContextView<GameplayContext>
{
}
