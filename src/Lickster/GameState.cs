/*
 * Lists five state values, implicitly numbered zero to four in declared order.
 */
namespace Lickster
{
	public enum GameState
	{
		Menu,
		Name,
		Game,
		Over,
		Shop
	}
}
