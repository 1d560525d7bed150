/*
 * An empty marker interface with no members.
 */
namespace Questbox.Signals
{
    public interface IQuestSignal { }
}
