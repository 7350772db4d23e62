/*
 * Result window that plays the win sound at once, then after DELAY scales the crown in, plays the
 * crown sound and, only if data was set, starts the currency animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CrownResultWindow : ResultWindow {

    [SerializeField]
    AudioClip crownClip;

    [SerializeField]
    Transform crown;

    protected override void OnShow() {
        PlayWinClip();
        StartCoroutine(ShowTransformCor(crown, DURATION, DELAY));
        if(data != null)
            Invoke("ShowCurrencyAnimation", DELAY);
        //play crown clip
        StartCoroutine(PlayCrownClipCor(DELAY));
    }

    IEnumerator PlayCrownClipCor(float delay) {
        yield return new WaitForSeconds(delay);
        mAudioSource.PlayOneShot(crownClip);
    }
}
