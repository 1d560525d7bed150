namespace Acme.Trade
{
	/// <summary>
	///     Items holding interface.
	/// </summary>
	public interface IInventory
	{
		/// <summary>
		/// Give and Take change owned quantity, while Set overwrites it outright.
		/// </summary>
		void Give(Product product, int quantity);

		void Take(Product product, int quantity);

		/// <returns>Amount of owned specified product</returns>
		int Count(Product product);

		void Set(Product product, int quantity);

		Product[] Products { get; }
	}
}
