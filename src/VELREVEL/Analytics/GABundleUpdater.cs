/*
 * Declares an empty component that is marked to run in edit mode.
 */
namespace VELREVEL.Analytics {
    using UnityEngine;

    [ExecuteInEditMode]
    public class GABundleUpdater : MonoBehaviour {
    }
}
