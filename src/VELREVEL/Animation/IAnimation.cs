namespace VELREVEL.Animation {
    using UnityEngine;

    /// <summary>
    /// One step of an AnimationSequence: starts on the target and returns its duration (0 = no
    /// wait).
    /// </summary>
    public interface IAnimation {
        float Execute(MonoBehaviour target);
    }
}
