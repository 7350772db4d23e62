/*
 * Plays a clip when the pointer clicks this object, but only while the Toggle is interactable. It
 * reacts to IPointerClickHandler clicks rather than to value changes, so setting the toggle from
 * code plays nothing.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace VELREVEL.Audio {
    [RequireComponent(typeof(Toggle))]
    public class PlayOnToggle : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private AudioClip clip;

        [SerializeField]
        private AudioSource audioSource;
        private Toggle mToggle;

        public void OnPointerClick(PointerEventData eventData)
        {
            if(mToggle.IsInteractable())
                audioSource.PlayOneShot(clip);
       }

        void Awake()
        {
            mToggle = GetComponent<Toggle>();
        }

    }
}
