/*
 * Declares a boolean Parse over a string plus a long Timestamp property.
 */
namespace Acme.Timestamps
{
	public interface ITimestampParser
	{
		bool Parse(string timestamp);
		long Timestamp { get; }
	}
}
