/// <summary>
/// One tile move: source and target IDs, position, direction and a teleport flag.
/// </summary>
public struct TileMovementData {
	public int origininID;
	public int targetID;
	public Point2D targetPosition;
	public Point2D direction;
	public bool teleport;
}
