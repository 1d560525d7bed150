/*
 * Lists five thing categories, implicitly numbered zero to four in order.
 */
namespace Backpack
{
	public enum ThingClass
	{
		Trash,
		Food,
		Weapon,
		Fuel,
		Ammo
	}
}
