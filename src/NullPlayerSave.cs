/*
 * Stands in for the player save where nothing should persist: flags read false, counts read zero,
 * and setters and mutators do nothing.
 */
using BI.Save;
using UnityEngine.Events;

/// <summary>
/// A save that stores nothing, for the map editor.
/// </summary>
public class NullPlayerSave : IPlayerSave
{
    public bool endlessUnlocked { get { return false; } set { } }
    /// <summary>
    /// Stores whatever callback is assigned, but nothing here ever invokes it.
    /// </summary>
    public UnityAction OnChange { get; set; }
    public bool noAds { get { return false; } set { } }
    public bool solutionWindowShown { get { return false; } set { } }
    /// <summary>
    /// Sound flags read false, so a SoundToggleMediator that copies them in gets no effect back on
    /// reading.
    /// </summary>
    public bool soundsEnabled { get { return false; } set { } }
    public bool sfxEnabled { get { return false; } set { } }
    public bool musicEnabled { get { return false; } set { } }
    public bool autoAuthenticateSocial { get { return false; } set { } }

    public void Initialize(ISaveService cloudSaveService, ISaveService localSaveService) { }
    public void SetStoryLevel(int packID, int levelID, bool[] data) { }
    /// <summary>
    /// A fresh four-slot array of false is returned each call, so a caller can write into it, as
    /// ProgressionController.RecordWin does, without changing what the next call returns.
    /// </summary>
    public bool[] GetStoryLevel(int packID, int levelID) { return new bool[4]; }
    /// <summary>
    /// Nothing reads as unlocked, whatever pack or level is asked for.
    /// </summary>
    public bool IsStoryLevelUnlocked(int packID, int levelID) { return false; }
    public bool IsStoryPackUnlocked(int packID) { return false; }
    public void UnlockStoryPack(int packID) { }
    public void UnlockStoryLevel(int packID, int levelID) { }
    public void SetMaxStoryLevel(int packID, int levelID) { }
    public void SetMaxStoryPack(int packID) { }
    public void SetCurrentPackID(int packID) { }
    public int GetCurrentPackID() { return 0; }
    public int GetMaxStoryLevelID(int packID) { return 0; }
    public int GetMaxStoryPackID() { return 0; }
    public void SetMaxEndlessLevelID(int levelID) { }
    public int GetMaxEndlessLevelID() { return 0; }
    public void AddHintBundle(string receipt, int amount) { }
    public void AddHint(string deviceID) { }
    public void UseHint(string deviceID) { }
    /// <summary>
    /// Zero hints means StoryHintButtonMediator opens the buy window when no hint mode is on.
    /// </summary>
    public int GetHintCount() { return 0; }
    public void SetCrossPromoClicked(string bundleID) { }
    public bool GetCrossPromoClicked(string bundleID) { return false; }
}
