using strange.extensions.command.impl;

/// <summary>
/// A swipe: hides the hint arrow, gives HintModel the move (before it runs, as a lost move reloads
/// the level at once), runs it, then lets HintModel check it against the hints.
/// </summary>
public class PlayerMovementCommand : Command
{
    [Inject] public int tileID { get; set; }
    [Inject] public Point2D direction { get; set; }
    [Inject] public GameplayModel gameplayModel { get; set; }
    [Inject] public HintModel hintModel { get; set; }
    [Inject] public DisableHintsAnimationSignal disableHintsAnimationSignal { get; set; }

    public override void Execute()
    {
        disableHintsAnimationSignal.Dispatch();
        hintModel.OnPlayerMove(new HintMoveData { tileID = tileID, direction = direction });
        gameplayModel.HandlePlayerMovementInput(tileID, direction);
        hintModel.OnDispatchHintRequest();
    }
}
