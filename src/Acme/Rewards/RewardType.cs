/*
 * Names nine reward values, backed by int values zero through eight.
 */
namespace Acme.Rewards
{
	public enum RewardType : int
	{
		Coins = 0,
		CoinsMedium = 1,
		CoinsLarge = 2,
		CoinsLarge1 = 3,
		CoinsLarge2 = 4,
		CoinsLarge3 = 5,
		CoinsLarge4 = 6,
		CoinsLarge5 = 7,
		CoinsLarge6 = 8,
	}
}
