/// <summary>
/// One coin pack sold through the app store. priceString, when not empty, is shown instead of
/// price.
/// </summary>
public class IAP
{
	public Purchases.IAPs type;
	public Purchases.SlotType slot;
	public string name;
	public string description;
	public int price;
	public string priceString = "";
	public int coins;
	public string texture;
	public bool popular;
	/// <summary>
	/// Free coins shown on the card; empty hides the label.
	/// </summary>
	public string bonus;

	public IAP(Purchases.IAPs givenType, Purchases.SlotType givenSlot, string givenName, string givenDescription, int givenPrice, int givenCoins, string givenTexture, bool givenPopular, string givenBonus)
	{
		type = givenType;
		slot = givenSlot;
		name = givenName;
		description = givenDescription;
		price = givenPrice;
		coins = givenCoins;
		texture = givenTexture;
		popular = givenPopular;
		bonus = givenBonus;
	}
}
