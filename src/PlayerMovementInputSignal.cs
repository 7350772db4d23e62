using strange.extensions.signal.impl;

/// <summary>
/// A swipe: the tile's ID and the direction.
/// </summary>
public class PlayerMovementInputSignal : Signal<int, Point2D>
{
}
