/*
 * Runs queued tile actions first in, first out until the queue is empty, including actions added
 * while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionQueue
{
    private readonly Queue<TileAction> queue;
    public const int MAX_STEP_NUM = 100000;

    public ActionQueue()
    {
        queue = new Queue<TileAction>();
    }

    public void Add(TileAction action)
    {
        queue.Enqueue(action);
    }

    public void Run()
    {
        var counter = 0;
        while (queue.Count != 0)
        {
            queue.Dequeue().Execute();
            // The check uses the count before incrementing, so Run throws after the 100001st
            // action of a single call. An action chain that never ends becomes an exception rather
            // than a hang.
            if (counter++ >= MAX_STEP_NUM)
                throw new System.Exception("Maximum number of steps processed by the queue (" + MAX_STEP_NUM +
                                           ") excedeed! Did you perhaps create an infinite loop?");
        }
    }
}
