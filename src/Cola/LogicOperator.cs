/*
 * Lists three operator values, And, Or and Xor, numbered zero to two.
 */
namespace Cola
{
	public enum LogicOperator
	{
		And,
		Or,
		Xor
	}
}
