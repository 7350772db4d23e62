/*
 * Holds four hint lists indexed by mode, which Populate fills by star count, along with the moves
 * the player has made so far. The iterator points at the next hint to show. EnableHintRequest
 * compares the player's moves with the hints already passed: on a mismatch it asks for the
 * gameplay to reload, otherwise it dispatches the next hint. While markedForEnabled is set,
 * attempts to set enabled to false are ignored; GetHint, OnDispatchHintRequest and Disable(true)
 * clear that mark.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public class HintModel
{
    [Inject] public LoadGameplaySignal loadGameplaySignal { get; set; }
    [Inject] public DisableHintsSignal disableHintsSignal { get; set; }

    /// <summary>
    /// One list per mode; Initialize creates four.
    /// </summary>
    private List<HintMoveData>[] hintQueues;

    private List<HintMoveData> playerMoves;

    public int mode;

    public UnityAction<HintMoveData> OnNextHintReady;
    private int mIterator;

    /// <summary>
    /// Negative values clamp to 0. For example, disabling at iterator 0 decrements to -1, which is
    /// stored as 0.
    /// </summary>
    public int iterator
    {
        get => mIterator;
        set
        {
            mIterator = value;

            if (mIterator < 0)
            {
                mIterator = 0;
            }
        }
    }

    private bool mEnabled;

    private bool markedForEnabled;

    public bool enabled
    {
        get => mEnabled;

        private set
        {
            // Disabling dispatches the disable signal and steps the iterator back by one.
            if (value == false && !markedForEnabled)
            {
                mEnabled = false;
                disableHintsSignal.Dispatch();
                iterator--;
            }
            else if (value)
            {
                mEnabled = true;

                markedForEnabled = true;
            }
        }
    }


    public void Disable(bool force)
    {
        if (force)
            markedForEnabled = false;

        enabled = false;
    }
    
    public HintModel()
    {
    }

    [PostConstruct]
    public void Initialize()
    {
        hintQueues = new List<HintMoveData>[4];

        for (var i = 0; i < hintQueues.Length; i++)
        {
            hintQueues[i] = new List<HintMoveData>();
        }

        playerMoves = new List<HintMoveData>();
    }

    public void Enable(int mode)
    {
        enabled = true;
        this.mode = mode;
    }

    /// <summary>
    /// If the player has strayed from the solution, the level is reloaded instead of showing a
    /// hint.
    /// </summary>
    public void EnableHintRequest(int mode)
    {
        enabled = true;
        this.mode = mode;

        if (!ValidatePlayerMoves())
        {
            loadGameplaySignal.Dispatch();
        }
        else
        {
            OnDispatchHintRequest();
        }
    }

    /// <summary>
    /// Checks indices 0 to iterator-1.
    /// </summary>
    private bool ValidatePlayerMoves()
    {
        for (var i = 0; i < iterator; i++)
        {
            if (!ValidatePlayerMove(i))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true for a negative index, for an index inside both lists whose tile ID and
    /// direction match, and for index 0 when either list has no entry there. Any other index beyond
    /// either list fails. For example, with iterator 2 and one recorded move, index 1 fails.
    /// </summary>
    private bool ValidatePlayerMove(int index)
    {
        if (index < 0)
        {
            return true;
        }

        if (index < playerMoves.Count && index < hintQueues[mode].Count)
        {
            if (playerMoves[index].tileID
                     == hintQueues[mode][index].tileID &&
                playerMoves[index].direction
                     == hintQueues[mode][index].direction)
            {
                return true;
            }

            return false;
        }

        if (index == 0)
        {
            return true;
        }

        return false;
    }

    public void OnPlayerMove(HintMoveData data)
    {
        playerMoves.Add(data);
    }

    /// <summary>
    /// Copies the entries into a new list for that star count, forgets earlier player moves and
    /// restarts at the first hint.
    /// </summary>
    public void Populate(int starCount, List<HintMoveData> data)
    {
        hintQueues[starCount] = new List<HintMoveData>();

        playerMoves = new List<HintMoveData>();

        foreach (var moveData in data)
        {
            hintQueues[starCount].Add(moveData);
        }

        iterator = 0;
    }

    public void OnDispatchHintRequest()
    {
        markedForEnabled = false;

        // When there is nothing to show, the disable signal is sent only if hints were on, and the
        // iterator still advances.
        if (hintQueues[mode].Count == 0 || !enabled || iterator >= hintQueues[mode].Count)
        {
            if (mEnabled)
            {
                disableHintsSignal.Dispatch();
            }

            mEnabled = false;
            iterator++;

            return;
        }

        // A hint is raised only when a listener exists and the player's previous move matched the
        // solution.
        if ((OnNextHintReady != null) && ValidatePlayerMove(iterator - 1))
            OnNextHintReady.Invoke(hintQueues[mode][iterator]);
        else
        {
            mEnabled = false;
            disableHintsSignal.Dispatch();
        }

        iterator++;
    }

    public HintMoveData GetHint()
    {
        markedForEnabled = false;

        // Returns the hint at the iterator and then advances it; an empty list gives null.
        if (hintQueues[mode].Count != 0)
        {
            return hintQueues[mode][iterator++];
        }

        return null;
    }
}
