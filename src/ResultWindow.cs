/*
 * Base for end-of-level windows. It holds currency data, a win sound and helpers that subclasses
 * call from OnShow. ResultWindowData carries the counter's start, end and maximum values and the
 * tint. Initialize stores the data for ShowCurrencyAnimation, so it must come before the window
 * shows whenever currency is animated.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ResultWindowData {
    public int startCurrency;
    public int endCurrency;
    public int maxCurrency;
    public Color color;
}

/// <summary>
/// The attribute makes Unity add an AudioSource, which Awake caches before base setup.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ResultWindow : WTFWindow {
    public const float DELAY = 0.5f;
    public const float DURATION = 0.6f;

    [SerializeField]
    AudioClip winClip;

    [SerializeField]
    CurrencyAnimation currencyAnimationPrefab;

    protected AudioSource mAudioSource;
    protected ResultWindowData data;

    protected override void Awake() {
        mAudioSource = GetComponent<AudioSource>();
        base.Awake();
    }

    public void Initialize(ResultWindowData data) {
        this.data = data;
    }

    /// <summary>
    /// Waits, then snaps the target to zero scale and grows it to full size over the given
    /// duration.
    /// </summary>
    protected IEnumerator ShowTransformCor(Transform transform, float duration, float delay) {
        yield return new WaitForSeconds(delay);

        transform.localScale = Vector3.zero;

        float startTime = Time.time;
        float t = 0f;
        while(t < 1f) {
            // LerpUnclamped lets the elastic overshoot grow past full size before settling. The
            // line after the loop snaps the scale to one.
            transform.localScale = Vector3.LerpUnclamped(Vector3.zero, Vector3.one, Easing.Elastic.Out(t));
            t = (Time.time - startTime) / duration;
            yield return 0;
        }
        transform.localScale = Vector3.one;
    }

    protected void PlayWinClip() {
        mAudioSource.PlayOneShot(winClip);
    }

    /// <summary>
    /// Subclasses start this with Invoke by name, so renaming it silently stops the call. The copy
    /// is parented to the window.
    /// </summary>
    protected void ShowCurrencyAnimation() {
        CurrencyAnimation animation = Instantiate(currencyAnimationPrefab, transform, false);
        animation.Animate(data.startCurrency, data.endCurrency, data.maxCurrency, data.color);
    }
}
