/*
 * Numbers seven puzzle values zero to six; past the first, matching Dialogs entries sit one
 * higher.
 */
namespace Questbox.Helpers.Enums
{
	public enum PuzzleTypes
	{
		CodeLockController = 0,
		CompassLockController = 1,
		WiresLockController = 2,
		RingLockController = 3,
		DoorLockController = 4,
		CurbstoneLockController = 5,
		BarleyBreakLockController = 6
	}
}
