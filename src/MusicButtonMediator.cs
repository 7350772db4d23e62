/*
 * Binds MusicButton's toggle to SoundManager's Music mode through SoundToggleMediator.
 */
using VELREVEL.Audio;

public class MusicButtonMediator : SoundToggleMediator<MusicButton>
{
    protected override SoundToggleMode mode { get { return SoundToggleMode.Music; } }
}
