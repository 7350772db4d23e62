/*
 * Resizes this object's RectTransform, in edit mode too, to match a child's rect size plus padding
 * on each enabled axis, never below the minimum size.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class FitToRectTransform : MonoBehaviour {
    [SerializeField]
    private RectTransform child;
    [SerializeField]
    private bool horizontal;
    [SerializeField]
    private bool vertical;
    [SerializeField]
    private Vector2 padding;
    [SerializeField]
    private Vector2 minSize;

    private RectTransform mRectTransform;

    private Vector2 cachedSize;
    private Vector2 cachedPadding;
    private Vector2 cachedMinSize;

    void Awake() {
        mRectTransform = GetComponent<RectTransform>();
    }
    // Update is called once per frame
    void Update () {
        if (child == null) {
            return;
        }

        Vector2 effectiveSize = child.rect.size;

        // Resizing runs only when child size, padding or minimum differ from the values last
        // applied, so toggling horizontal or vertical alone waits for one of those to change.
        if (effectiveSize != cachedSize || padding != cachedPadding || minSize != cachedMinSize) {
            if (horizontal) {
                // Example: child width 80, padding.x 10 and minSize.x 120 give width 120; with
                // minSize.x 50 it becomes 90.
                mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Mathf.Max(minSize.x, effectiveSize.x + padding.x));
            }
            if (vertical) {
                mRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Mathf.Max(minSize.y, effectiveSize.y + padding.y));
            }

            cachedSize = effectiveSize;
            cachedPadding = padding;
            cachedMinSize = minSize;
        }
    }
}
