/*
 * Shows one solution slot as solved or unsolved, and can animate the change. The solved property
 * snaps alpha, color and scale to their final state and copies the flag into a progress bullet.
 * AnimateSolved first snaps the slot to unsolved, then after a delay pops it up to SCALE while
 * fading it to solved, shrinks it back, and ends by setting solved. Both paths need the
 * CanvasGroup and Image that Awake caches.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelSolutionView : MonoBehaviour {

    public const float DURATION_1 = 0.1f, DURATION_2 = 0.1f;
    public const float MIN_ALPHA = 0.75f, MAX_ALPHA = 1.00f;
    public const float SCALE = 1.5f;

	[SerializeField]
    Color unsolvedColor = Color.white;

	[SerializeField]
    Color solvedColor = Color.white;

	[SerializeField]
    LevelProgressBullet progressBullet;


    CanvasGroup mCanvasGroup;
    Image mImage;

    void Awake() {
        mCanvasGroup = GetComponent<CanvasGroup>();
        mImage = GetComponent<Image>();
    }

    public bool solved {
        get {
            return progressBullet.solved;
        }
        set {
            progressBullet.solved = value;
            mCanvasGroup.alpha = (value ? MAX_ALPHA : MIN_ALPHA);
            mImage.color = (value ? solvedColor : unsolvedColor);
            // Resetting the scale here also clears any pop-up size left over from the animation.
            transform.localScale = Vector3.one;
        }
    }


    public void AnimateSolved(float delay) {
        solved = false;
        StartCoroutine(AnimateSolvedCor(delay));
    }

    IEnumerator AnimateSolvedCor(float delay) {
        yield return new WaitForSeconds(delay);

        float startTime = Time.time;
        float t = 0f;

        while(t < 1f) {
            // t is updated after it is used, so the first frame draws t = 0 and the last drawn
            // frame may stop below 1. The lines after the loop snap alpha and color.
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * SCALE, Easing.Quadratic.Out(t));
            mCanvasGroup.alpha = Mathf.Lerp(MIN_ALPHA, MAX_ALPHA, t);
            mImage.color = Color.Lerp(unsolvedColor, solvedColor, t);
            t = (Time.time - startTime) / DURATION_1;
            yield return 0;
        }

        mCanvasGroup.alpha = MAX_ALPHA;
        mImage.color = solvedColor;

        startTime = Time.time;
        t = 0f;
        while(t < 1f) {
            // Shrinks from 1.5x back to normal over DURATION_2. The final solved = true snaps the
            // scale to exactly one.
            transform.localScale = Vector3.Lerp(Vector3.one * SCALE, Vector3.one, Easing.Quadratic.In(t));
            t = (Time.time - startTime) / DURATION_2;
            yield return 0;
        }
        solved = true;
    }
}
