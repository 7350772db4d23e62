/*
 * Contract for the player's saved progress, settings and purchases, built on the cloud and local
 * save services handed to Initialize.
 */
using BI.Save;
using UnityEngine.Events;

public interface IPlayerSave {
	bool endlessUnlocked { get; set; }
	UnityAction OnChange { get; set; }
	bool noAds { get; set; }
	bool solutionWindowShown { get; set; }
	bool soundsEnabled { get; set; }
	bool sfxEnabled { get; set; }
	bool musicEnabled { get; set; }
	bool autoAuthenticateSocial { get; set; }

	void Initialize(ISaveService cloudSaveService, ISaveService localSaveService);
	/// <summary>
	/// Saved solution flags for one level. The solutions view reads entries 0 to 3, so a stored
	/// array needs at least four.
	/// </summary>
	void SetStoryLevel(int packID, int levelID, bool[] data);
	bool[] GetStoryLevel(int packID, int levelID);
	bool IsStoryLevelUnlocked(int packID, int levelID);
    bool IsStoryPackUnlocked(int packID);
	void UnlockStoryPack(int packID);
	void UnlockStoryLevel(int packID, int levelID);
	void SetMaxStoryLevel(int packID, int levelID);
	void SetMaxStoryPack(int packID);
	void SetCurrentPackID(int packID);
	int GetCurrentPackID();
	int GetMaxStoryLevelID(int packID);
	int GetMaxStoryPackID();
	void SetMaxEndlessLevelID(int levelID);
	int GetMaxEndlessLevelID();

    /// <summary>
    /// Hint bundles are added with a purchase receipt and an amount. Single hints are added and
    /// used per device ID.
    /// </summary>
    void AddHintBundle(string receipt, int amount);
    void AddHint(string deviceID);
	void UseHint(string deviceID);
	int GetHintCount();
	/// <summary>
	/// Cross-promo clicks are recorded and queried per bundle ID.
	/// </summary>
	void SetCrossPromoClicked(string bundleID);
	bool GetCrossPromoClicked(string bundleID);
}
