/// <summary>
/// Node pairing a grid position with a direction, with an optional link to the previous node so a
/// chain can be walked back.
/// </summary>
public class PositionDirection
{
	public Point2D position;
	public Point2D direction;
	public PositionDirection previous;

	public PositionDirection(Point2D position, Point2D direction)
	{
		this.position = position;
		this.direction = direction;
	}

	public PositionDirection(Point2D position, Point2D direction, PositionDirection previous)
	{
		this.position = position;
		this.direction = direction;
		this.previous = previous;
	}
}
