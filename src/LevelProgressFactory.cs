using UnityEngine;

/// <summary>
/// Makes the level buttons of each pack page on the levels screen from LevelProvider's packs.
/// </summary>
public class LevelProgressFactory : MonoBehaviour
{
    [SerializeField]
    private LevelBtnView buttonPrefab;

    /// <summary>
    /// One page a pack, in pack order.
    /// </summary>
    [SerializeField]
    private Transform[] packPages;

    void Awake()
    {
        var packs = Singleton<LevelProvider>.GetInstance().storyPacks;
        for (int packID = 0; packID < packs.Count && packID < packPages.Length; packID++)
        {
            for (int levelID = 0; levelID < packs[packID].levels.Count; levelID++)
            {
                LevelBtnView button = Instantiate(buttonPrefab, packPages[packID], false);
                button.name = "Level " + (packID + 1) + "-" + (levelID + 1);
                button.packID = packID;
                button.levelID = levelID;
            }
        }
    }
}
