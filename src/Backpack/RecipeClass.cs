/*
 * Lists five recipe categories, implicitly numbered from zero in declared order.
 */
namespace Backpack
{
	public enum RecipeClass
	{
		Common,
		Weapons,
		Instruments,
		Supply,
		Buildings
	}
}
