/*
 * Lists nine use values, implicitly numbered zero through eight in declared order.
 */
namespace Backpack
{
	public enum ThingUse
	{
		Drop,
		Use,
		Build,
		Wear,
		Eat,
		Drink,
		Pour,
		Break,
		Dismantle
	}
}
