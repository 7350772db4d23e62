/*
 * Result window for story levels with stars. It pops each earned star in turn with its own sound
 * and, on a first solve, animates the next solution slot and the currency counter.
 * StarsResultWindowData adds the star count and whether to animate the solution.
 */
using System.Collections;
using UnityEngine;

public class StarsResultWindowData : ResultWindowData {
    public int starCount;
    public bool animateSolution;
}

public class StarsResultWindow : ResultWindow {
    public const float STAR_DELAY = 0.35f;

    #region References

    [SerializeField]
    AudioClip[] starClips;

    [SerializeField]
    Transform[] stars;

    public LevelSolutionsView levelSolutions;

    #endregion

    protected override void OnShow() {
        // Data must be a StarsResultWindowData set through Initialize.
        StarsResultWindowData starData = data as StarsResultWindowData;
        PlayWinClip();
        for(int i = 0; i < starData.starCount; i++) {
            // With three stars, they appear at 0.5 s, 0.85 s and 1.2 s. The stars and starClips
            // arrays need starCount entries.
            ShowStar(i, DELAY + i * STAR_DELAY);            
        }
        if(starData.animateSolution) {
            // With three stars this is 1.55 s, just after the last star. The slot at index
            // starCount animates, so the slots array needs more entries than the star count.
            float delay = DELAY + starData.starCount * STAR_DELAY;
            levelSolutions.solutions[starData.starCount].AnimateSolved(delay);
            Invoke("ShowCurrencyAnimation", delay);
        }
    }

    void ShowStar(int index, float delay) {
        StartCoroutine(PlayStarClipCor(index, delay));
        StartCoroutine(ShowTransformCor(stars[index], DURATION, delay));
    }

    IEnumerator PlayStarClipCor(int index, float delay) {
        yield return new WaitForSeconds(delay);
        if(mAudioSource != null && mAudioSource.isActiveAndEnabled)
            mAudioSource.PlayOneShot(starClips[index]);
    }
}
