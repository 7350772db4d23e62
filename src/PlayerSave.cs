/*
 * Holds the player's progress, settings and hint ledger in one SaveData object and mirrors it to a
 * local and a cloud save service as a single JSON string. Initialize loads both saves, and any
 * non-empty one replaces the whole object. Setters and the Set, Unlock, Add and Use methods change
 * the data and then call Changed, which serialises it, saves it to both services and raises
 * OnChange and the injected signal. Pack and Level grow their lists on demand, so any non-negative
 * pack or level ID reads as a fresh, locked entry instead of failing.
 */
using System;
using System.Collections.Generic;
using BI.Save;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The player's progress and settings, kept in memory and written as one JSON string to both save
/// services after every change. Every change raises OnChange and OnPlayerSaveChangeSignal.
/// </summary>
public class PlayerSave : IPlayerSave
{
    [Serializable]
    class LevelData
    {
        public bool unlocked;
        /// <summary>
        /// Four slots indexed by star count 0 to 3, matching ProgressionController's loop over
        /// stars.
        /// </summary>
        public bool[] solutions = new bool[4];
    }

    [Serializable]
    class PackData
    {
        public bool unlocked;
        public int maxLevel;
        public List<LevelData> levels = new List<LevelData>();
    }

    [Serializable]
    class HintData
    {
        public HintSaveDataType type;
        public string id;
        public int amount;
    }

    [Serializable]
    class SaveData
    {
        public bool endlessUnlocked;
        public bool noAds;
        public bool solutionWindowShown;
        /// <summary>
        /// A new save starts with all three sound flags on.
        /// </summary>
        public bool soundsEnabled = true;
        public bool sfxEnabled = true;
        public bool musicEnabled = true;
        public bool autoAuthenticateSocial;
        public int maxStoryPack;
        public int currentPack;
        public int maxEndlessLevel;
        public List<PackData> packs = new List<PackData>();
        public List<HintData> hints = new List<HintData>();
        public List<string> crossPromoClicked = new List<string>();
    }

    /// <summary>
    /// Changed dispatches this with ?., so changes made before injection still save.
    /// </summary>
    [Inject] public OnPlayerSaveChangeSignal playerSaveChangeSignal { get; set; }

    public UnityAction OnChange { get; set; }

    /// <summary>
    /// Built at construction, so reads before Initialize see a new game rather than null.
    /// </summary>
    private SaveData data = NewData();
    private ISaveService cloudSaveService;
    private ISaveService localSaveService;

    /// <summary>
    /// A new game: the first level of the first pack is open.
    /// </summary>
    static SaveData NewData()
    {
        var data = new SaveData();
        Pack(data, 0).unlocked = true;
        Level(data, 0, 0).unlocked = true;
        return data;
    }

    static PackData Pack(SaveData data, int packID)
    {
        // Pads with empty packs up to packID: on an empty list, Pack(data, 2) adds three entries.
        // A negative ID adds none and the indexer throws, which is why IsStoryPackUnlocked and
        // GetMaxStoryLevelID check for it first.
        while (data.packs.Count <= packID)
            data.packs.Add(new PackData());
        return data.packs[packID];
    }

    static LevelData Level(SaveData data, int packID, int levelID)
    {
        var pack = Pack(data, packID);
        // Growth from a getter such as IsStoryLevelUnlocked does not call Changed, so padding is
        // written only with the next change.
        while (pack.levels.Count <= levelID)
            pack.levels.Add(new LevelData());
        return pack.levels[levelID];
    }

    /// <summary>
    /// Reads the local save first, then the cloud save, which wins when it has one.
    /// </summary>
    public void Initialize(ISaveService cloudSaveService, ISaveService localSaveService)
    {
        // The services are stored before loading, so the Changed call inside Read can write to
        // both.
        this.cloudSaveService = cloudSaveService;
        this.localSaveService = localSaveService;
        // Local is read first, then cloud, and each non-empty read replaces the data outright, so
        // whichever callback runs last wins.
        localSaveService.Load(Read);
        cloudSaveService.Load(Read);
    }

    void Read(string json)
    {
        // An empty or null save keeps the current data and writes nothing.
        if (string.IsNullOrEmpty(json))
            return;
        data = JsonUtility.FromJson<SaveData>(json);
        Changed();
    }

    void Changed()
    {
        string json = JsonUtility.ToJson(data);
        // Both services may still be null when a setter runs before Initialize, and then the
        // change is only announced.
        localSaveService?.Save(json);
        cloudSaveService?.Save(json);
        OnChange?.Invoke();
        playerSaveChangeSignal?.Dispatch();
    }

    public bool endlessUnlocked
    {
        get { return data.endlessUnlocked; }
        set { data.endlessUnlocked = value; Changed(); }
    }

    public bool noAds
    {
        get { return data.noAds; }
        set { data.noAds = value; Changed(); }
    }

    public bool solutionWindowShown
    {
        get { return data.solutionWindowShown; }
        set { data.solutionWindowShown = value; Changed(); }
    }

    public bool soundsEnabled
    {
        get { return data.soundsEnabled; }
        set { data.soundsEnabled = value; Changed(); }
    }

    public bool sfxEnabled
    {
        get { return data.sfxEnabled; }
        set { data.sfxEnabled = value; Changed(); }
    }

    public bool musicEnabled
    {
        get { return data.musicEnabled; }
        set { data.musicEnabled = value; Changed(); }
    }

    public bool autoAuthenticateSocial
    {
        get { return data.autoAuthenticateSocial; }
        set { data.autoAuthenticateSocial = value; Changed(); }
    }

    public void SetStoryLevel(int packID, int levelID, bool[] solutions)
    {
        // Clones the array so later edits to the caller's array do not reach the stored data.
        Level(data, packID, levelID).solutions = (bool[])solutions.Clone();
        Changed();
    }

    public bool[] GetStoryLevel(int packID, int levelID)
    {
        // Returns a copy; RecordWin edits it and hands it back through SetStoryLevel.
        return (bool[])Level(data, packID, levelID).solutions.Clone();
    }

    public bool IsStoryLevelUnlocked(int packID, int levelID)
    {
        return Level(data, packID, levelID).unlocked;
    }

    public bool IsStoryPackUnlocked(int packID)
    {
        // A negative pack reads as locked without touching the list.
        return packID >= 0 && Pack(data, packID).unlocked;
    }

    /// <summary>
    /// Opens the pack and its first level.
    /// </summary>
    public void UnlockStoryPack(int packID)
    {
        Pack(data, packID).unlocked = true;
        Level(data, packID, 0).unlocked = true;
        Changed();
    }

    public void UnlockStoryLevel(int packID, int levelID)
    {
        Level(data, packID, levelID).unlocked = true;
        Changed();
    }

    public void SetMaxStoryLevel(int packID, int levelID)
    {
        // Stores the value as given, even a lower one; RecordWin compares before calling.
        Pack(data, packID).maxLevel = levelID;
        Changed();
    }

    public void SetMaxStoryPack(int packID)
    {
        data.maxStoryPack = packID;
        Changed();
    }

    public void SetCurrentPackID(int packID)
    {
        data.currentPack = packID;
        Changed();
    }

    public int GetCurrentPackID()
    {
        return data.currentPack;
    }

    public int GetMaxStoryLevelID(int packID)
    {
        // A negative pack reads as 0.
        return packID < 0 ? 0 : Pack(data, packID).maxLevel;
    }

    public int GetMaxStoryPackID()
    {
        return data.maxStoryPack;
    }

    public void SetMaxEndlessLevelID(int levelID)
    {
        data.maxEndlessLevel = levelID;
        Changed();
    }

    public int GetMaxEndlessLevelID()
    {
        return data.maxEndlessLevel;
    }

    /// <summary>
    /// A receipt counts once.
    /// </summary>
    public void AddHintBundle(string receipt, int amount)
    {
        // A receipt already recorded is ignored and nothing is saved.
        if (data.hints.Exists(h => h.type == HintSaveDataType.IAP && h.id == receipt))
            return;
        data.hints.Add(new HintData { type = HintSaveDataType.IAP, id = receipt, amount = amount });
        Changed();
    }

    public void AddHint(string deviceID)
    {
        // Each reward adds a separate ledger entry of one hint.
        data.hints.Add(new HintData { type = HintSaveDataType.Rewarded, id = deviceID, amount = 1 });
        Changed();
    }

    public void UseHint(string deviceID)
    {
        data.hints.Add(new HintData { type = HintSaveDataType.Used, id = deviceID, amount = 1 });
        Changed();
    }

    /// <summary>
    /// Rewarded hints plus bundles, less the hints used.
    /// </summary>
    public int GetHintCount()
    {
        int count = 0;
        foreach (var hint in data.hints)
            count += hint.type == HintSaveDataType.Used ? -hint.amount : hint.amount;
        return count;
    }

    public void SetCrossPromoClicked(string bundleID)
    {
        // A bundle ID is kept once, but Changed runs even when it was already there.
        if (!data.crossPromoClicked.Contains(bundleID))
            data.crossPromoClicked.Add(bundleID);
        Changed();
    }

    public bool GetCrossPromoClicked(string bundleID)
    {
        return data.crossPromoClicked.Contains(bundleID);
    }
}
