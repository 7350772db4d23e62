/*
 * Gives the board's sound button the Both toggle mode.
 */
using VELREVEL.Audio;

public class GameplaySoundBtnMediator : SoundToggleMediator<GameplaySoundBtn>
{
    protected override SoundToggleMode mode { get { return SoundToggleMode.Both; } }
}
