using UnityEngine;

/// <summary>
/// One catalogue entry. The bought flag lives in PlayerPrefs, and a bought entry adds its influence
/// and rank again when Purchases.Init builds it, since Init restarts stats and ranks from defaults.
/// </summary>
public class Upgrade
{
	public Purchases.Upgrades type;
	public Purchases.Upgrades requirement;
	public Purchases.Upgrades followUp;
	public Purchases.SlotType slot;
	public Purchases.Stat stat;
	public string name;
	public string description;
	public string spriteName;
	public int price;
	/// <summary>
	/// Shown instead of price when not empty.
	/// </summary>
	public string priceString = "";
	/// <summary>
	/// Number of bought cities needed, minus one.
	/// </summary>
	public int cityRequirement;
	/// <summary>
	/// Keeps the card listed once nothing more can be bought from it.
	/// </summary>
	public bool keep;

	private float mInfluence;
	private bool mPurchased;

	public Upgrade(Purchases.Upgrades givenType, Purchases.Upgrades givenRequirement, Purchases.Upgrades givenFollowUp, Purchases.SlotType givenSlot, Purchases.Stat givenStat, string givenName, string givenDescription, string givenSpriteName, int givenPrice, float givenInfluence, int givenCityRequirement)
	{
		type = givenType;
		requirement = givenRequirement;
		followUp = givenFollowUp;
		slot = givenSlot;
		stat = givenStat;
		name = givenName;
		description = givenDescription;
		spriteName = givenSpriteName;
		price = givenPrice;
		mInfluence = givenInfluence;
		cityRequirement = givenCityRequirement;

		mPurchased = PlayerPrefs.GetInt("upgrade_" + type) == 1;
		if (mPurchased)
		{
			AddInfluence();
		}
		// The end of a bought chain stays listed after a restart, as StoreGUI.BuyAnItem left it.
		keep = mPurchased && followUp == Purchases.Upgrades.None;
	}

	/// <summary>
	/// Writing it saves it, so the first-run Skin1 and every bought entry stay bought after a restart.
	/// </summary>
	public bool purchased
	{
		get { return mPurchased; }
		set
		{
			mPurchased = value;
			PlayerPrefs.SetInt("upgrade_" + type, value ? 1 : 0);
		}
	}

	/// <summary>
	/// Not bought yet, and its requirement bought or None.
	/// </summary>
	public bool purchasable()
	{
		return !mPurchased && (requirement == Purchases.Upgrades.None || Purchases.GetUpgrade(requirement).purchased);
	}

	/// <summary>
	/// Marks the entry bought and adds its influence and one rank. Skins and specials change no stat.
	/// </summary>
	public void Apply()
	{
		purchased = true;
		AddInfluence();
	}

	private void AddInfluence()
	{
		if (slot == Purchases.SlotType.Truck)
		{
			Purchases.SetTruckStat(stat, mInfluence);
			Purchases.SetTruckRank(stat, 1);
		}
		else if (slot == Purchases.SlotType.Depot)
		{
			Purchases.SetDepotStat(stat, mInfluence);
			Purchases.SetDepotRank(stat, 1);
		}
	}
}
