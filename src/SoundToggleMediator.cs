using VELREVEL.Audio;
using VELREVEL.Strange;

/// <summary>
/// Shows the save's flag on the toggle; a toggle sets the flag in the save and SoundManager's mode.
/// </summary>
public abstract class SoundToggleMediator<T> : BIMediator<T> where T : SoundToggleButton
{
    [Inject] public IPlayerSave playerSave { get; set; }
    [Inject] public SoundManager soundManager { get; set; }

    protected abstract SoundToggleMode mode { get; }
    protected abstract bool savedValue { get; set; }

    public override void OnRegister()
    {
        view.toggle.isOn = savedValue;
        view.toggle.onValueChanged.AddListener(OnToggle);
    }

    public override void OnRemove()
    {
        view.toggle.onValueChanged.RemoveListener(OnToggle);
    }

    void OnToggle(bool value)
    {
        savedValue = value;
        soundManager.SetModeValue(mode, value);
    }
}

public class MusicButtonMediator : SoundToggleMediator<MusicButton>
{
    protected override SoundToggleMode mode { get { return SoundToggleMode.Music; } }

    protected override bool savedValue
    {
        get { return playerSave.musicEnabled; }
        set { playerSave.musicEnabled = value; }
    }
}

public class SFXButtonMediator : SoundToggleMediator<SFXButton>
{
    protected override SoundToggleMode mode { get { return SoundToggleMode.SFX; } }

    protected override bool savedValue
    {
        get { return playerSave.sfxEnabled; }
        set { playerSave.sfxEnabled = value; }
    }
}

public class GameplaySoundBtnMediator : SoundToggleMediator<GameplaySoundBtn>
{
    protected override SoundToggleMode mode { get { return SoundToggleMode.Both; } }

    protected override bool savedValue
    {
        get { return playerSave.soundsEnabled; }
        set { playerSave.soundsEnabled = value; }
    }
}
