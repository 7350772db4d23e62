/*
 * Plays a clip through the assigned AudioSource each time the Button on the same object is
 * clicked. The listener is added in OnEnable and removed in OnDisable, so a disabled component
 * stays silent and enabling it again does not register a second listener.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Events;

namespace VELREVEL.Audio {
    [RequireComponent(typeof(Button))]
    public class PlayOnClick : MonoBehaviour {
        [SerializeField]
        private AudioClip clip;

        [SerializeField]
        private AudioSource audioSource;
        private Button mButton;

        void Awake() {
            // Awake runs before OnEnable, so the button is set before the listener is added.
            mButton = GetComponent<Button>();
        }


        void OnEnable() {
            mButton.onClick.AddListener(OnClick);
        }

        void OnDisable() {
            if (mButton != null)
                mButton.onClick.RemoveListener(OnClick);
        }

        void OnClick() {
            audioSource.PlayOneShot(clip);
        }
    }
}
