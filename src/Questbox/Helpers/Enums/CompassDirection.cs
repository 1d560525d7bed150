/*
 * Numbers eight directions zero to seven, stepping clockwise from North.
 */
namespace Questbox.Helpers.Enums
{
	public enum CompassDirection
	{
		North = 0,
		NorthEast = 1,
		East = 2,
		SouthEast = 3,
		South = 4,
		SouthWest = 5,
		West = 6,
		NorthWest = 7
	}
}
