/*
 * Slides a RectTransform with DOTween between the anchored position it had at Start and that
 * position moved size units toward the chosen edge. Awake must run before Start, which records the
 * shown position, snaps to hidden and, unless startHidden, tweens back in after 0.2 seconds. Float
 * overloads take a delay, while bool overloads either snap or tween without delay.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Slides UI element to either screen edge with certain size, hides or shows component
/// </summary>

public class SidePanel : MonoBehaviour
{
    [SerializeField]
    private float duration = 0.2f;
    [SerializeField]
    private SidePanelPlacement placement;
    [SerializeField]
    private float size;
    [SerializeField]
    private bool startHidden;
    
    private RectTransform mTransform;
    private Vector2 cachedPosition;

    #region MONO_BEHAVIOUR
    private void Awake()
    {
        mTransform = this.transform as RectTransform;
    }

    private void Start()
    {
        this.cachedPosition = this.mTransform.anchoredPosition;
        this.Hide(true);
        if (!startHidden)
        {
            this.Show(0.2f);
        }
    }
    
    #endregion
    
    public void Show(float delay)
    {
        // DOKill(true) completes any running tween first, so the panel never has two competing
        // position tweens.
        mTransform.DOKill(true);
        mTransform.DOAnchorPos(this.cachedPosition, duration).SetDelay(delay);
    }

    public void Show(bool instant = false)
    {
        if (instant)
        {
            this.mTransform.anchoredPosition = this.cachedPosition;
        }
        else
        {
            this.Show(0f);
        }
    }

    public void Hide(float delay)
    {
        mTransform.DOKill(true);
        mTransform.DOAnchorPos(GetTargetPosition(), duration).SetDelay(delay);
    }

    public void Hide(bool instant = false)
    {
        if (instant)
        {
            this.mTransform.anchoredPosition = GetTargetPosition();
        }
        else
        {
            this.Hide(0);
        }
    }
    
    /// <summary>
    /// With cachedPosition (0, 0), Left and size 300 this gives (-300, 0); any other placement
    /// value returns cachedPosition unchanged.
    /// </summary>
    private Vector2 GetTargetPosition()
    {
        Vector2 result = this.cachedPosition;
        switch (placement)
        {
            case SidePanelPlacement.Top:
                result += size * Vector2.up;
                break;
            case SidePanelPlacement.Bottom:
                result += size * Vector2.down;
                break;
            case SidePanelPlacement.Left:
                result += size * Vector2.left;
                break;
            case SidePanelPlacement.Right:
                result += size * Vector2.right;
                break;
        }
        return result;
    }
}
