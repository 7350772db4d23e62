/*
 * Checks that baked levels can be won by replaying their recorded hint moves. Awake subscribes to
 * the generator's OnMapGenerated event and, a frame later, generates the level at index. The
 * handler builds a GameplayModel, feeds each hint in as player input, and expects the won listener
 * to have set gameplayWon. A level that is lost or not won throws, halting the run; otherwise
 * index advances until rangeTo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BakedLevelsContainer : ScriptableObject
{
    public int rangeFrom;
    public int rangeTo;

    /// <summary>
    /// Five bytes per level: an index into the generator parameters, then a four-byte Int32.
    /// </summary>
    public byte[] data;

    // levelID is One-Based, index inside of the array is Zero-Based
    public Tuple<byte, int> GetLevelData(int levelID)
    {
        if (levelID < rangeFrom || levelID > rangeTo)
            return null;

        // Level rangeFrom+2 reads byte 10 as first and bytes 11 to 14 as second.
        return new Tuple<byte, int>(data[(levelID - rangeFrom) * 5], System.BitConverter.ToInt32(data, (levelID - rangeFrom) * 5 + 1));
    }
}

public class BakedLevelsTester : MonoBehaviour
{
    [SerializeField]
    private BakedLevelsContainer levelsContainer;

    [SerializeField]
    private List<MapGeneratorParameters> generatorParameters;

    private MapGeneratorContainer generatorContainer;
    private GameplayModel currentGameplay;

    private bool gameplayWon;
    private int index;

	void Awake ()
    {
        generatorContainer = Singleton<MapGeneratorContainer>.GetInstance();
        index = levelsContainer.rangeFrom;
        generatorContainer.OnMapGenerated += TestOneLevel;
        StartCoroutine(WaitAndPrepareNextLevel());
    }

    private IEnumerator WaitAndPrepareNextLevel()
    {
        // Waits one frame, so generation runs outside the OnMapGenerated handler that scheduled
        // it.
        yield return 0;
        PrepareNextLevel();
    }
    private void PrepareNextLevel()
    {
        // first selects the parameter entry and second is passed along with it to Generate.
        generatorContainer.Generate(generatorParameters[levelsContainer.GetLevelData(index).first], levelsContainer.GetLevelData(index).second, false);
    }

    private void TestOneLevel(List<TileData> tiles, List<HintMoveData> hints, int seed)
    {
        currentGameplay = new GameplayModel(LevelSerializer.Deserialize(tiles), true);
        AttachListeners();
        gameplayWon = false;

        foreach (var element in hints)
        {
            currentGameplay.HandlePlayerMovementInput(element.tileID, element.direction);
        }

        if (!gameplayWon)
            throw new System.Exception("LEVEL " + index + " NOT CORRECT!");
        Debug.Log("Level " + index + " correct, moving on..");

        if (index < levelsContainer.rangeTo)
        {
            index++;
            StartCoroutine(WaitAndPrepareNextLevel());
        }
        else
            Debug.Log("Finished! Everything is OK!");
    }

    private void OnLevelCompleted(int starCount, int maxStars)
    {
        DetachListeners();

        gameplayWon = true;
    }
    private void OnLevelLost()
    {
        DetachListeners();

        gameplayWon = false;
        throw new System.Exception("LEVEL " + index + " NOT CORRECT!");
    }


    private void DetachListeners()
    {
        currentGameplay.OnGameplayWon -= OnLevelCompleted;
        currentGameplay.OnGameplayLost -= OnLevelLost;
    }

    private void AttachListeners()
    {
        currentGameplay.OnGameplayWon += OnLevelCompleted;
        currentGameplay.OnGameplayLost += OnLevelLost;
    }

    void OnDisable()
    {
        // Stops maps generated later from reaching this tester.
        generatorContainer.OnMapGenerated -= TestOneLevel;
    }
}
