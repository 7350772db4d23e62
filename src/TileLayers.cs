/*
 * Holds up to two items for one map cell, an obstacle layer above a ground layer, plus a star; a
 * value equal to default(T) marks a layer as empty. The setters refuse to overwrite an occupied
 * layer with a non-empty value but do allow clearing it. Push fills the ground layer before the
 * obstacle layer, while Pop and Peek look at the obstacle layer first.
 */
using System;
using System.Collections.Generic;

public class TileLayers<T>
{
    private T obstacleLayer;
    private T groundLayer;
    
    public Star starLayer { get; set; }

    public T ObstacleLayer
    {
        get { return obstacleLayer; }
        set
        {
            // For example, assigning a tile while a tile is already present throws, but assigning
            // the default value always succeeds.
            if (!EqualityComparer<T>.Default.Equals(obstacleLayer, default(T)) && !EqualityComparer<T>.Default.Equals(value, default(T)))
            {
                throw new Exception("Layers already occupied!");
            }

            obstacleLayer = value;
        }
    }

    public T GroundLayer
    {
        get { return groundLayer; }
        set
        {
            // This follows the same rule as the obstacle setter.
            if (!EqualityComparer<T>.Default.Equals(groundLayer, default(T)) && !EqualityComparer<T>.Default.Equals(value, default(T)))
            {
                throw new Exception("Layers already occupied!");
            }

            groundLayer = value;
        }
    }

    public T Pop()
    {
        var popped = default(T);
        // Pop removes and returns the obstacle if there is one, otherwise the ground item, and
        // returns default(T) for an empty cell.
        if (!EqualityComparer<T>.Default.Equals(obstacleLayer, default(T)))
        {
            popped = obstacleLayer;
            obstacleLayer = default(T);
        }
        else if (!EqualityComparer<T>.Default.Equals(groundLayer, default(T)))
        {
            popped = groundLayer;
            groundLayer = default(T);
        }
        return popped;
    }

    public T Peek()
    {
        if (!EqualityComparer<T>.Default.Equals(obstacleLayer, default(T)))
        {
            return obstacleLayer;
        }
        if (!EqualityComparer<T>.Default.Equals(groundLayer, default(T)))
        {
            return groundLayer;
        }
        return default(T);
    }

    /// <summary>
    /// Pushing into an empty cell always fills the ground layer first, whatever the tile's type.
    /// The second push fills the obstacle layer, and a third throws.
    /// </summary>
    public void Push(T tile)
    {
        if (EqualityComparer<T>.Default.Equals(groundLayer, default(T)))
        {
            groundLayer = tile;
        }
        else if (EqualityComparer<T>.Default.Equals(obstacleLayer, default(T)))
        {
            obstacleLayer = tile;
        }
        else
        {
            throw new Exception("Layers already occupied!");
        }
    }
    
    /// <summary>
    /// Returns the ground layer first, then the obstacle layer; empty layers appear as default
    /// values.
    /// </summary>
    public T[] ToArray() { return new T[] { GroundLayer, ObstacleLayer }; }
}
