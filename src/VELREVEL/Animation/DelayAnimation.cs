/*
 * An animation that does nothing except report a fixed duration, so the sequencer waits that long.
 */
namespace VELREVEL.Animation {
    using UnityEngine;

    public class DelayAnimation : IAnimation {

        private readonly float delay;

        public DelayAnimation(float delay) {
            this.delay = delay;
        }

        public float Execute(MonoBehaviour target) {
            return delay;
        }
    }
}
