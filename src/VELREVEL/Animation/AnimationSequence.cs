/*
 * A queue of animations that is itself an animation, so sequences can nest. AnimationSequencer
 * dequeues the items and runs them one after another, or all at once when parallel is set, against
 * this sequence's own target.
 */
namespace VELREVEL.Animation {
    using System.Collections.Generic;
    using UnityEngine;

    public class AnimationSequence : Queue<IAnimation>, IAnimation {

        public readonly MonoBehaviour target;
        public readonly bool parallel;
        /// <summary>
        /// Set by AnimationSequencer when the run finishes; a parallel parent polls it to know when
        /// to stop waiting.
        /// </summary>
        public bool completed;

        public AnimationSequence(MonoBehaviour target = null, bool parallel = false) : base() {
            this.target = target;
            this.parallel = parallel;
        }

        public AnimationSequence(bool parallel) : base() {
            target = null;
            this.parallel = parallel;
        }

        /// <summary>
        /// AnimationSequencer detects child sequences and runs them itself rather than calling
        /// this, so a sequence reports zero duration.
        /// </summary>
        public float Execute(MonoBehaviour target) {
            return 0;
        }

        public T GetTarget<T>() where T : MonoBehaviour {
            return this.target as T;
        }

        public AnimationSequence Add(IAnimation animation) {
            Enqueue(animation);
            return this;
        }
    }
}
