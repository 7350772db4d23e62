/*
 * Declares an empty component with no fields or behaviour of its own.
 */
namespace VELREVEL.Facebook {
    using UnityEngine;

    public class FacebookService : MonoBehaviour {
    }
}
