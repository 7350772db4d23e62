/// <summary>
/// Tile animation kinds, named GoTo, TeleportTo, Hit, Stop and Sequence.
/// </summary>
public enum TileAnimationType {
	GoTo,
	TeleportTo,
	Hit,
	Stop,
	Sequence
}
