using strange.extensions.command.impl;

/// <summary>
/// A swipe: hides the hint arrow, runs the move, then lets HintModel check it against the hints.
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
        gameplayModel.HandlePlayerMovementInput(tileID, direction);
        hintModel.OnPlayerMove(new HintMoveData { tileID = tileID, direction = direction });
        hintModel.OnDispatchHintRequest();
    }
}
