/// <summary>
/// The menu or active play; GameData.gameState holds the current one.
/// </summary>
public enum GameState
{
	GAMEMENU,
	GAMEPLAY
}
