/*
 * Lets animations take a typed target; a target of a different type arrives as null.
 */
namespace VELREVEL.Animation {
    using UnityEngine;

    public abstract class BaseAnimation<T> : IAnimation where T : MonoBehaviour {

        protected abstract float Execute(T target);

        public float Execute(MonoBehaviour target) {
            return Execute(target as T);
        }
    }
}
