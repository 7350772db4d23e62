/// <summary>
/// Tile kinds with fixed integer values, from None at 0 through Star at 10.
/// </summary>
public enum TileType {
	None = 0,
	Player = 1,
	Muted = 2,
	Destructible = 3,
	Movable = 4,
	Immovable = 5,
	Teleport = 6,
	Direction = 7,
	Objective = 8,
	Tunnel = 9,
	Star = 10
}
