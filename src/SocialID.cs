public static class SocialID {
	public const string LEADERBOARD = "YOUR_LEADERBOARD_ID";
}
