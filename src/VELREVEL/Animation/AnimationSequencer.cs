/*
 * Runs AnimationSequence trees as coroutines on this component. Each queued item is either a child
 * sequence, which is run recursively, or an animation whose Execute return value is waited out as
 * a duration in seconds. A sequential run waits after each item. A parallel run starts every item
 * at once, waits for the longest plain animation, then polls the child sequences' completed flags
 * each frame. Items are removed by Dequeue, so a sequence is empty after one run.
 */
namespace VELREVEL.Animation {
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Events;

    public class AnimationSequencer : MonoBehaviour {

        public UnityAction OnComplete;
        public UnityAction OnAllSequencesComplete;

        /// <summary>
        /// Number of top-level runs still in progress; OnAllSequencesComplete fires when it returns
        /// to zero.
        /// </summary>
        private int sequenceCount;

        public void RunSequence(AnimationSequence sequence) {
            if(sequence == null) {
                return;
            }
            // Counted before the coroutine starts. With two overlapping runs, OnComplete fires
            // twice and OnAllSequencesComplete fires once, after the second finishes.
            sequenceCount++;
            StartCoroutine(RunSequenceInternal(sequence));
        }

        private IEnumerator RunSequenceInternal(AnimationSequence sequence) {
            // Waits for the whole tree, including nested children, before the counter drops.
            yield return StartCoroutine(RunSequenceCor(sequence));
            sequenceCount--;
            if(OnComplete != null) {
                OnComplete();
            }
            if(sequenceCount == 0 && OnAllSequencesComplete != null) {
                OnAllSequencesComplete();
            }
        }

        private IEnumerator RunSequenceCor(AnimationSequence sequence) {
            var runningSequences = new List<AnimationSequence>();
            if (sequence != null) {
                if (sequence.parallel) {
                    var duration = 0f;
                    while (sequence.Count > 0) {
                        IAnimation act = sequence.Dequeue();
                        var childSequence = act as AnimationSequence;
                        if (childSequence != null) {
                            // Started without yielding so siblings begin in the same frame; the
                            // loop below tracks it until it finishes.
                            StartCoroutine(RunSequenceCor(childSequence));
                            runningSequences.Add(childSequence);
                        }
                        else if (act != null && sequence.target != null && sequence.target.gameObject != null) {
                            // The longest item sets the wait: durations 0.5, 1.2 and 0.3 give a
                            // 1.2 second wait.
                            duration = Mathf.Max(duration, act.Execute(sequence.target));
                        }
                    }
                    if (duration > 0) {
                        yield return new WaitForSeconds(duration);
                    }
                }
                else
                    while (sequence.Count > 0) {
                        // Reset for each item, so a child sequence or a skipped item adds no extra
                        // wait.
                        var duration = 0f;
                        IAnimation animation = sequence.Dequeue();
                        var childSequence = animation as AnimationSequence;
                        if (childSequence != null) {
                            // Blocks this sequence until the child's whole tree has finished.
                            yield return StartCoroutine(RunSequenceCor(childSequence));
                        }
                        else if (animation != null && sequence.target != null && sequence.target.gameObject != null) {
                            duration = animation.Execute(sequence.target);
                        }
                        if (duration > 0) {
                            yield return new WaitForSeconds(duration);
                        }
                    }
            }

            // Only the parallel branch fills this list, so a sequential run passes straight
            // through.
            while (runningSequences.Count > 0) {
                for (int i = 0; i < runningSequences.Count; ++i) {
                    if (runningSequences[i].completed) {
                        runningSequences.RemoveAt(i);
                        --i;
                    }
                }
                // Waits one frame between checks.
                yield return 0;
            }

            // Lets a parallel parent that is polling this sequence stop waiting for it.
            sequence.completed = true;

        }
    }
}
