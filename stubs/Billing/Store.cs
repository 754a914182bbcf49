// Stand-in for the app store's billing service that IAPStore asks to buy a product by id. No store is
// reached and nothing is charged: every purchase is answered unpaid, unless a test's own call sets paid.
using UnityEngine;

namespace Billing
{
	public static class Store
	{
		/// <summary>
		/// The answer to every purchase. Only a test sets it; the game and the host never do.
		/// </summary>
		public static bool paid = false;

		/// <summary>
		/// Asks the store to buy the product and answers whether it was paid for.
		/// </summary>
		public static bool Buy(string productId)
		{
			Debug.Log("Billing: buy " + productId + ": " + (paid ? "paid" : "unpaid"));
			return paid;
		}
	}
}
