/*
 * Records the moves made in the editor as hints for one solution of the current level. Record
 * picks the solution by star count and gives it a fresh hint list. It attaches OnSaveHint to the
 * movement input signal once, then loads the level for play. Each movement input then appends a
 * move to that solution's list, until OnDisable detaches the listener.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hint step: which tile to move and in which direction. It is serializable so it can be stored
/// inside level solutions.
/// </summary>
[System.Serializable]
public class HintMoveData
{
    public int tileID;
    public Point2D direction;
}

public class HintRecorder : Singleton<HintRecorder>
{
    [Inject] public PlayerMovementInputSignal playerMovementInputSignal { get; set; }
    [Inject] public CurrentGameplayInfo currentGameplayInfo { get; set; }
    [Inject] public LoadEditorGameplaySignal loadGameplaySignal { get; set; }

    private LevelObject currentLevel;
    private List<HintMoveData> hintList;

    /// <summary>
    /// Keeps OnSaveHint from being added twice when Record is called repeatedly.
    /// </summary>
    private bool attached = false;

    public void Record(int starCount)
    {
        currentLevel = Singleton<EditorController>.GetInstance().levelObject;

        if (currentLevel == null)
        {
            throw new System.Exception("No levelObject specified!");
        }

        // Star counts 0 to 3 select the solution slots zero to three; any other value throws.
        switch (starCount)
        {
            case 0:
                // hintList points at the solution's own list, so recorded moves are written
                // straight into the level object.
                currentLevel.solutions.zero.hints = new List<HintMoveData>();
                hintList = currentLevel.solutions.zero.hints;

                break;
            case 1:
                currentLevel.solutions.one.hints = new List<HintMoveData>();
                hintList = currentLevel.solutions.one.hints;

                break;
            case 2:
                currentLevel.solutions.two.hints = new List<HintMoveData>();
                hintList = currentLevel.solutions.two.hints;

                break;
            case 3:
                currentLevel.solutions.three.hints = new List<HintMoveData>();
                hintList = currentLevel.solutions.three.hints;

                break;
            default:
                throw new System.Exception("This should have never happened!");
        }

        if (!attached)
        {
                playerMovementInputSignal.AddListener(OnSaveHint);
                attached = true;
        }

        Debug.Log("Recording hints for solution: " + starCount);

        // The level being recorded is handed to gameplay before the editor gameplay load is
        // dispatched.
        currentGameplayInfo.editorLevelObject = currentLevel;
        loadGameplaySignal.Dispatch();
    }

    public void OnSaveHint(int tileID, Point2D direction)
    {
        var newData = new HintMoveData();

        newData.direction = direction;
        newData.tileID = tileID;

        hintList.Add(newData);
    }

    /// <summary>
    /// Detaches the listener so later input is not recorded; a later Record attaches it again.
    /// </summary>
    void OnDisable()
    {
        if (attached)
        {
                playerMovementInputSignal.RemoveListener(OnSaveHint);

                attached = false;
        }
    }
}
