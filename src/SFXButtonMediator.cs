/*
 * Binds SFXButton's toggle to SoundManager's SFX mode through SoundToggleMediator.
 */
using VELREVEL.Audio;

public class SFXButtonMediator : SoundToggleMediator<SFXButton>
{
    protected override SoundToggleMode mode { get { return SoundToggleMode.SFX; } }
}
