/// <summary>
/// Save name constant for the player's saved game.
/// </summary>
public static class PlayerSaveName {
	public const string NAME = "com.bralavia.whatthefox.savedgame";
}
