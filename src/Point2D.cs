/*
 * An integer grid vector with value equality, used for tile positions, swipe directions and pairs.
 * The static properties build a new value on each read, and FromDirection and ToDirection map
 * between the four Direction values and the unit vectors.
 */
using System;

/// <summary>
/// Integer grid vector, used as a position, a direction (up is (0,1)) or a (min, max) pair.
/// </summary>
[Serializable]
public struct Point2D
{
    public int x;
    public int y;

    public Point2D(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public static Point2D zero { get { return new Point2D(0, 0); } }
    /// <summary>
    /// (-1, -1), a value that none of the unit directions equal.
    /// </summary>
    public static Point2D minusOne { get { return new Point2D(-1, -1); } }
    public static Point2D up { get { return new Point2D(0, 1); } }
    public static Point2D down { get { return new Point2D(0, -1); } }
    public static Point2D left { get { return new Point2D(-1, 0); } }
    public static Point2D right { get { return new Point2D(1, 0); } }

    public static Point2D FromDirection(Direction direction)
    {
        switch (direction)
        {
            case Direction.Up:
                return up;
            case Direction.Down:
                return down;
            case Direction.Left:
                return left;
            default:
                // Any value other than Up, Down or Left maps to right.
                return right;
        }
    }

    /// <summary>
    /// Inverse of FromDirection for the four unit vectors; anything else throws.
    /// </summary>
    public Direction ToDirection()
    {
        // Tries each Direction value from Up to Right in numeric order, comparing its unit vector
        // with this one.
        for (var direction = Direction.Up; direction <= Direction.Right; direction++)
        {
            if (FromDirection(direction) == this)
                return direction;
        }
        // For example, (0, 0) or (1, 1) matches no direction and throws.
        throw new Exception("Not a direction: " + this);
    }

    public Point2D Opposite()
    {
        return new Point2D(-x, -y);
    }

    public static Point2D operator +(Point2D a, Point2D b)
    {
        return new Point2D(a.x + b.x, a.y + b.y);
    }

    public static Point2D operator -(Point2D a, Point2D b)
    {
        return new Point2D(a.x - b.x, a.y - b.y);
    }

    public static bool operator ==(Point2D a, Point2D b)
    {
        return a.x == b.x && a.y == b.y;
    }

    public static bool operator !=(Point2D a, Point2D b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Point2D other && this == other;
    }

    public override int GetHashCode()
    {
        // Multiplication binds before XOR: (1, 2) gives 397 ^ 2 = 399.
        return x * 397 ^ y;
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
