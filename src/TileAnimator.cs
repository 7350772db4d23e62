using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Root of a tile's view, keyed by the ID of the TileModel or Star it shows. A fox's view
/// (swipeable) turns a drag into a move on the board.
/// </summary>
public class TileAnimator : MonoBehaviour, IEndDragHandler
{
    public bool swipeable;

    public int ID { get; set; }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!swipeable)
            return;
        Vector2 delta = eventData.position - eventData.pressPosition;
        Point2D direction = Mathf.Abs(delta.x) > Mathf.Abs(delta.y)
            ? (delta.x > 0 ? Point2D.right : Point2D.left)
            : (delta.y > 0 ? Point2D.up : Point2D.down);
        GetComponentInParent<MapView>().Swipe(ID, direction);
    }
}
