/// <summary>
/// Three hint record kinds, named Rewarded, IAP and Used.
/// </summary>
public enum HintSaveDataType {
	Rewarded,
	IAP,
	Used
}
