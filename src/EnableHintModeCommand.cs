using strange.extensions.command.impl;

/// <summary>
/// Spends a hint and asks HintModel for the hints of the solution with that many stars.
/// </summary>
public class EnableHintModeCommand : Command
{
    public const string DEVICE_ID = "local";

    [Inject] public int mode { get; set; }
    [Inject] public HintModel hintModel { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }

    public override void Execute()
    {
        playerSave.UseHint(DEVICE_ID);
        hintModel.EnableHintRequest(mode);
    }
}
