/// <summary>
/// How the app runs: on its own (Single) or inside the game hall (Combine).
/// </summary>
public static class AppStates
{
	public enum GameType
	{
		Single,
		Combine
	}

	public static GameType game;
}
