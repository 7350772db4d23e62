/*
 * Shows the hint marker: it moves onto the view of the tile with the given ID and fires an
 * animator trigger for the direction. Enable and Disable toggle the whole game object.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

[RequireComponent(typeof(Animator))]
public class HintView : View
{
    private Animator mAnimator;

    [SerializeField] private MapView mapView;

    /// <summary>
    /// Hides the inherited transform with a copy cached in Awake.
    /// </summary>
    new private Transform transform;

    protected override void Awake()
    {
        mAnimator = GetComponent<Animator>();
        transform = GetComponent<Transform>();

        base.Awake();
    }

    public void SetPositionAndDirection(int tileID, Point2D direction)
    {
        transform.position = mapView.GetTileByID(tileID).transform.position;
        SetDirection(direction.ToDirection());
    }


    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    private void SetDirection(Direction direction)
    {
        // The trigger name is the Direction value's name, so the animator needs triggers with
        // those exact names.
        mAnimator.SetTrigger(direction.ToString());
    }
}
