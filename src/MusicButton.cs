/// <summary>
/// The sound toggle that MusicButtonMediator ties to music mode.
/// </summary>
public class MusicButton : SoundToggleButton
{
}
