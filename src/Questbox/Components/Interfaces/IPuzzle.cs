/*
 * Declares a parameterless ResetPuzzle and a SetLock method taking a LockTrigger.
 */
namespace Questbox.Components.Interfaces
{
	public interface IPuzzle
	{
		void ResetPuzzle();
		void SetLock(LockTrigger trigger);
	}
}
