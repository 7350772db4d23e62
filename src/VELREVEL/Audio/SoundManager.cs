/*
 * Keeps three flags (overall sound, effects and music) and maps each combination to one of four
 * audio mixer snapshots. The setters keep the flags linked: changing effects or music recomputes
 * overall sound as sfx || music, and turning sound back on while both channels are off turns both
 * back on. Every change calls Refresh, which restarts one coroutine. That coroutine waits a frame,
 * moves to the matching snapshot over transitionDuration, then raises OnChange. Several changes in
 * one frame therefore produce a single transition.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using UnityEngine.Events;

namespace VELREVEL.Audio {
    public class SoundManager : MonoBehaviour {


        [Space]
        [SerializeField]
        private AudioMixerSnapshot both;

        [SerializeField]
        private AudioMixerSnapshot sfx;

        [SerializeField]
        private AudioMixerSnapshot music;

        [SerializeField]
        private AudioMixerSnapshot none;
        public UnityAction OnChange;

        [SerializeField]
        private float transitionDuration = 0.1f;

        private bool mSoundsEnabled = true;
        private bool mSFXEnabled = true;
        private bool mMusicEnabled = true;

        public void SetModeValue(SoundToggleMode mode, bool value) {
            switch (mode) {
                case SoundToggleMode.Both:
                    soundsEnabled = value;
                    break;
                case SoundToggleMode.SFX:
                    // Turning effects on while all sound is off also turns music off. Starting
                    // from sound off with both channel flags on, SetModeValue(SFX, true) ends with
                    // effects on and music off.
                    if (value && !soundsEnabled) musicEnabled = false;
                    sfxEnabled = value;
                    break;
                case SoundToggleMode.Music:
                    if (value && !soundsEnabled) sfxEnabled = false;
                    musicEnabled = value;
                    break;
            }
        }

        /// <summary>
        /// Effects and music read as off whenever overall sound is off, even if their own flags are
        /// still set.
        /// </summary>
        public bool GetModeValue(SoundToggleMode mode) {
            switch (mode) {
                case SoundToggleMode.Both:
                    return soundsEnabled;
                case SoundToggleMode.SFX:
                    return soundsEnabled && sfxEnabled;
                case SoundToggleMode.Music:
                    return soundsEnabled && musicEnabled;
            }

            return false;
        }

        /// <summary>
        /// Enable / disable whole sound
        /// </summary>
        public bool soundsEnabled {
            get { return mSoundsEnabled; }
            set {
                bool wasEnabled = mSoundsEnabled;
                mSoundsEnabled = value;
                // Only when both channels are off are they reset. If sound was turned off through
                // Both with the channel flags still on, those flags are kept and come back as they
                // were.
                if (!wasEnabled && value && !mSFXEnabled && !mMusicEnabled) mSFXEnabled = mMusicEnabled = true;
                Refresh();
            }
        }

        /// <summary>
        /// Enable / disable SFX
        /// </summary>
        public bool sfxEnabled {
            get { return mSFXEnabled; }
            set {
                mSFXEnabled = value;
                // Turning off the last active channel also turns overall sound off; turning either
                // one on turns it back on.
                mSoundsEnabled = (mSFXEnabled || mMusicEnabled);
                Refresh();
            }
        }

        /// <summary>
        /// Enable / disable music.
        /// </summary>
        public bool musicEnabled {
            get { return mMusicEnabled; }
            set {
                mMusicEnabled = value;
                mSoundsEnabled = (mSFXEnabled || mMusicEnabled);
                Refresh();
            }
        }

        /// <summary>
        /// Writes the fields directly and skips the linking done by the property setters, so
        /// combinations such as sound on with both channels off can be set.
        /// </summary>
        public void SetEnabled(bool sounds, bool sfx, bool music) {
            mSoundsEnabled = sounds;
            mSFXEnabled = sfx;
            mMusicEnabled = music;
            Refresh();
        }

        void Refresh() {
            // Cancels a refresh still waiting from earlier in the frame. It stops every other
            // coroutine on this component too.
            StopAllCoroutines();
            StartCoroutine(RefreshCor());
        }

        IEnumerator RefreshCor() {
            // Waits one frame so that several changes made together lead to a single snapshot
            // transition.
            yield return 0;
            if (mSoundsEnabled) {
                if (mSFXEnabled && mMusicEnabled) {
                    both.TransitionTo(transitionDuration);
                }
                else if (mSFXEnabled && !mMusicEnabled) {
                    sfx.TransitionTo(transitionDuration);
                }
                else if (!mSFXEnabled && mMusicEnabled) {
                    music.TransitionTo(transitionDuration);
                }
                else {
                    // Sound on with both channels off still maps to the silent snapshot.
                    none.TransitionTo(transitionDuration);
                }
            }
            else {
                none.TransitionTo(transitionDuration);
            }

            // Fires one frame after the change, once the transition has started.
            if (OnChange != null) {
                OnChange();
            }
        }
    }
}
