/// <summary>
/// The sound toggle that SFXButtonMediator ties to SFX mode.
/// </summary>
public class SFXButton : SoundToggleButton
{
}
