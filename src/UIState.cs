/*
Description: List of the valid game states.
 */
public class UIState {

	// Default state in which the user does the actual game gameplay.
	public const byte GameScreen = 0;

	// Home Screen
	public const byte MainMenu = 1;

	// Gameover screen
	public const byte GameOverScreen = 2;

	// Achievements screen
	public const byte AchievementsScreen = 3;

	// Loading Scene
	public const byte LoadingScreen = 4;

	// Settings Screen
	public const byte SettingsScreen = 5;

	// Ad Prompt triggered once per session when game is over
	public const byte AdPrompt = 6;

	// After shwoing the ad the player got free to continue playing and loses points.
	public const byte ContinueToPlay = 7;

}
