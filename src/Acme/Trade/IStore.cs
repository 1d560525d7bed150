using System;

namespace Acme.Trade
{
	/// <summary>
	///     Abstractions to IAP backend and to player Inventory.
	/// </summary>
	public interface IStore
	{
		/// <summary>
		/// Bought(product) checks one item; Bought() returns all owned, Selling() the offered
		/// products.
		/// </summary>
		void Restore();
		void Buy(Product product);
		/// <summary>
		/// This overload takes a callback that receives a Product.
		/// </summary>
		void Buy(Product product, Action<Product> handler);
		bool Bought(Product product);
		bool CanAfford(Product product);
		Product[] Bought();
		Product[] Selling();
		Product LastPurchase { get; }
		string LocalizedPrice(string uid);
	}
}
