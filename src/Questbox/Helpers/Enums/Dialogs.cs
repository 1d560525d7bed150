/*
 * Numbers nine dialog values explicitly from zero, with Menu last at eight.
 */
namespace Questbox.Helpers.Enums
{
	public enum Dialogs
	{
		Codelock = 0,
		CodelockOther = 1,
		CompassLock = 2,
		WiresLock = 3,
		RingLock = 4,
		DoorLock = 5,
		CurbstoneLock = 6,
		BarleyBreakLock = 7,
		Menu = 8
	}
}
