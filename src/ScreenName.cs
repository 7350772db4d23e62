public enum ScreenName {
	Menu = 0,
	Levels = 1,
	Settings = 2
}
