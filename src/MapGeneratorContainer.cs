using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Wraps MapGenerator, providing some usefull methods.
/// </summary>
public class MapGeneratorContainer : Singleton<MapGeneratorContainer>
{
    /// <summary>
    /// Created in Awake, so Generate must not be called before this object's Awake has run.
    /// </summary>
    private MapGenerator generator;

    /// <summary>
    /// Invoked with the generated tiles, the hint moves and the seed that produced them.
    /// </summary>
    public UnityAction<List<TileData>, List<HintMoveData>, int> OnMapGenerated;

    /// <summary>
    /// The seed search yields one frame each time the trial counter is a multiple of this value, so
    /// a long search does not freeze the game.
    /// </summary>
    public int iterationsInFrame = 100;

    private void Awake()
    {
        generator = new MapGenerator();
    }

    /// <summary>
    /// Generates the map from the given seed, or searches the following seeds for a valid one.
    /// </summary>
    public void Generate(MapGeneratorParameters parameters, int lastSeed, bool generateNext)
    {
        generator.GeneralParameters = parameters;

        // A false generateNext generates from lastSeed itself, synchronously, within this call.
        if (!generateNext)
        {
            var data = generator.Generate(lastSeed);

            OnMapGenerated?.Invoke(data.first, data.second, lastSeed);
        }
        else
            StartCoroutine(GenerateCoroutine(lastSeed));
    }

    /// <summary>
    /// With maxTrials 3 the loop runs for iterator 2, 3 and 4, trying seeds lastSeed+2 to
    /// lastSeed+4.
    /// </summary>
    private IEnumerator GenerateCoroutine(int lastSeed)
    {
        int iterator = 1;

        while (iterator++ <= generator.GeneralParameters.maxTrials)
        {
            if (iterator % iterationsInFrame == 0)
                yield return null;

            var dataToReturn = generator.Generate(lastSeed + iterator);

            // A null result means this seed gave no map, so the next seed is tried.
            if (dataToReturn != null)
            {
                Debug.Log("Trial number: " + iterator + " seed: " + (lastSeed + iterator));
                OnMapGenerated?.Invoke(dataToReturn.first, dataToReturn.second, lastSeed + iterator);
                yield break;
            }
        }

        // No seed within maxTrials produced a map, so OnMapGenerated is never invoked for this
        // search.
        throw new System.Exception("Maximum trial number exceeded!");
    }
}
