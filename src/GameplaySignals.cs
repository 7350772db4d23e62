/*
 * Passes the gameplay model's move-completed event on to the injected signal, together with the
 * move's data. It subscribes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class GameplaySignals : MonoBehaviour
{
    [Inject]
    public MoveCompletedSignal moveCompleted { get; set; }

    [Inject]
    public GameplayModel model { get; set; }

	void Start ()
    {
        model.OnMoveCompleted += OnMoveCompleted;
    }

    void OnDestroy()
    {
        // Unsubscribing stops the model from calling into a destroyed component.
        model.OnMoveCompleted -= OnMoveCompleted;
    }

    void OnMoveCompleted(System.Collections.Generic.List<TileMovementData> data)
    {
        moveCompleted.Dispatch(data);
    }
}
