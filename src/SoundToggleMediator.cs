using VELREVEL.Audio;
using VELREVEL.Strange;

/// <summary>
/// Shows SoundManager's mode on the toggle and follows its changes; a toggle sets the mode, and the
/// save keeps all three flags as SoundManager then holds them.
/// </summary>
public abstract class SoundToggleMediator<T> : BIMediator<T> where T : SoundToggleButton
{
    [Inject] public IPlayerSave playerSave { get; set; }
    [Inject] public SoundManager soundManager { get; set; }

    protected abstract SoundToggleMode mode { get; }

    public override void OnRegister()
    {
        Show();
        view.toggle.onValueChanged.AddListener(OnToggle);
        soundManager.OnChange += Show;
    }

    public override void OnRemove()
    {
        view.toggle.onValueChanged.RemoveListener(OnToggle);
        soundManager.OnChange -= Show;
    }

    void Show()
    {
        view.toggle.isOn = soundManager.GetModeValue(mode);
    }

    void OnToggle(bool value)
    {
        soundManager.SetModeValue(mode, value);
        playerSave.soundsEnabled = soundManager.soundsEnabled;
        playerSave.sfxEnabled = soundManager.sfxEnabled;
        playerSave.musicEnabled = soundManager.musicEnabled;
    }
}
