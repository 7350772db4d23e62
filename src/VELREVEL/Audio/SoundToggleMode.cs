namespace VELREVEL.Audio {
    /// <summary>
    /// Which sound flag a toggle drives in SoundManager.
    /// </summary>
    public enum SoundToggleMode {
        Both = 0,
        SFX = 1,
        Music = 2
    }
}
