/// <summary>
/// Gameplay modes; WindowFactory builds result windows only for Story and Endless.
/// </summary>
public enum GameplayMode {
	Endless,
	Story,
	Editor
}
