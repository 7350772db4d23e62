/// <summary>
/// Sound toggle on the board, handled by GameplaySoundBtnMediator.
/// </summary>
public class GameplaySoundBtn : SoundToggleButton
{
}
