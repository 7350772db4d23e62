/*
 * A collectible that lives on the map's star layer. Only a player or muted tile can collect it,
 * which removes it from the map and notifies listeners.
 */
using UnityEngine.Events;

public class Star
{ 
    public int ID;
    public Point2D position;
    private MapModel mapModel;

    public Star(int id, Point2D position, MapModel mapModel)
    {
        ID = id;
        this.position = position;
        this.mapModel = mapModel;
    }

    /// <summary>
    /// Listeners receive the collecting tile and this star. It is null when no one listens.
    /// </summary>
    public UnityAction<TileModel, Star> OnStarCollected;

    public void OnAction(TileModel invoker)
    {
        if (invoker.Type == TileType.Player || invoker.Type == TileType.Muted)
        {
            mapModel.PopStar(position);
            if (OnStarCollected != null)
            {
                OnStarCollected(invoker, this);
            }
        }
    }


}
