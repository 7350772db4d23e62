/// <summary>
/// Values 0 to 3 are cast from ints by MapGenerator; the names are HintView's Animator triggers.
/// </summary>
public enum Direction
{
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3
}
