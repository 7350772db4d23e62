/// <summary>
/// View of a direction arrow tile.
/// </summary>
public class DirectionAnimator : TileAnimator
{
    public Direction direction;

    public void SetDirection(Direction direction)
    {
        this.direction = direction;
    }
}
