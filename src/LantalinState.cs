/// <summary>
/// Top-level app states: splash, menu, shop and game.
/// </summary>
public enum LantalinState
{
	Splash,
	Menu,
	Shop,
	Game
}
