using UnityEngine;

/// <summary>
/// Buys store products and coin packs from the app store's billing service. Only a paid answer
/// changes anything: it credits the pack's coins, stops the ads and tells the store.
/// </summary>
public class IAPStore : MonoBehaviour {

	public StoreGUI storeGUI;
	/// <summary>
	/// Upgrades sold for real money instead of coins. The catalogue has none.
	/// </summary>
	public Purchases.Upgrades[] products = new Purchases.Upgrades[0];

	public bool IsProduct(Purchases.Upgrades givenItem)
	{
		return System.Array.IndexOf(products, givenItem) >= 0;
	}

	public void BuyProduct(Purchases.Upgrades givenItem)
	{
		if (Billing.Store.Buy(givenItem.ToString()))
		{
			PlayerPrefs.SetInt("hide_ads", 1);
			storeGUI.ItemBought(givenItem);
		}
	}

	public void BuyProduct(Purchases.IAPs givenIap)
	{
		if (Billing.Store.Buy(givenIap.ToString()))
		{
			storeGUI.menuref.AddMoney(Purchases.GetIap(givenIap).coins);
			PlayerPrefs.SetInt("hide_ads", 1);
			storeGUI.IapBought(givenIap);
		}
	}
}
