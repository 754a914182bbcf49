/*
 * Holds the game's shop catalogue and the player's upgrade progress as static state. Init builds a
 * table of Upgrade entries indexed by the Upgrades enum, a table of IAP entries indexed by IAPs,
 * and per-stat value and rank arrays indexed by Stat. It then restores owned cities and the chosen
 * skin from PlayerPrefs and works out each stat's rank cap from how many cities are bought. Truck
 * and depot accessors read and add to the same shared stat and rank arrays, while the coin balance
 * lives only in PlayerPrefs under "money". Init must run before the other accessors, since the
 * arrays stay null until it does; Reset rebuilds the in-memory tables by running Init again.
 */
using UnityEngine;

public static class Purchases 
{
	/// <summary>
	/// Each value doubles as an index into mUpgrades, so that array is sized from this enum's name
	/// count. The Skin values must stay contiguous and in this order. setSkinIndex saves a skin as
	/// its offset from Skin1, and Init rebuilds it as Skin1 plus that offset, so inserting a value
	/// between skins would shift saved choices. Members that Init never constructs leave a null
	/// slot in the catalogue.
	/// </summary>
	public enum Upgrades
	{
		None,
		//Speed
		Speed1,
		Speed2,
		Speed3,
		Speed4,
		Speed5,
		Speed6,
		Speed7,
		Speed8,
		Speed9,
		Speed10,
		Speed11,
		Speed12,
		Speed13,
		Speed14,
		Speed15,
		Speed16,
		Speed17,
		Speed18,
		Speed19,
		Speed20,
		Speed21,
		Speed22,
		Speed23,
		Speed24,
		
		//Capacity
		Capacity1,
		Capacity2,
		Capacity3,
		
		//Delivery Speed
		DeliverySpeed1,
		DeliverySpeed2,
		DeliverySpeed3,
		DeliverySpeed4,
		DeliverySpeed5,
		DeliverySpeed6,
		DeliverySpeed7,
		DeliverySpeed8,
		DeliverySpeed9,
		DeliverySpeed10,
		DeliverySpeed11,
		DeliverySpeed12,
		DeliverySpeed13,
		DeliverySpeed14,
		DeliverySpeed15,
		DeliverySpeed16,
		
		//Skins
		Skin1,
		Skin2,
		Skin3,
		Skin4,
		Skin5,
		Skin6,
		Skin7,
		
		//Specials
		Magnet,
		CoinBoost,
		XPBoost,
		
		//Load Speed
		LoadSpeed1,
		LoadSpeed2,
		LoadSpeed3,
		LoadSpeed4,
		LoadSpeed5,
		LoadSpeed6,
		LoadSpeed7,
		LoadSpeed8,
		LoadSpeed9,
		LoadSpeed10,
		LoadSpeed11,
		LoadSpeed12,
		LoadSpeed13,
		LoadSpeed14,
		LoadSpeed15,
		LoadSpeed16,
		
		//Freeze Strength
		Freeze1,
		Freeze2,
		Freeze3,
		Freeze4,
		Freeze5,
		Freeze6,
		Freeze7,
		Freeze8,
		Freeze9,
		Freeze10,
		Freeze11,
		Freeze12,
		Freeze13,
		Freeze14,
		Freeze15,
		Freeze16,
		
		//Ice Quality
		IceQuality1,
		IceQuality2,
		IceQuality3,
		IceQuality4,
		IceQuality5,
		IceQuality6,
		IceQuality7,
		IceQuality8,
		IceQuality9,
		IceQuality10,
		IceQuality11,
		IceQuality12,
		IceQuality13,
		IceQuality14,
		IceQuality15,
		IceQuality16,
		IceQuality17,
		IceQuality18,
		IceQuality19,
		IceQuality20,
		IceQuality21,
		IceQuality22,
		IceQuality23,
		IceQuality24
	};
	
	/// <summary>
	/// Currently chosen skin, kept in step with skinIndex by setSkinIndex; it starts at Skin1 to
	/// match skinIndex 0 before Init runs.
	/// </summary>
	public static Upgrades selectedSkin = Upgrades.Skin1;
	
	/// <summary>
	/// Used as the index into mStats, mRanks and mMaxRanks. Init fills mStats[1..6] by hard-coded
	/// position, so reordering these values changes which base value each stat gets. None (0) is
	/// the bucket for entries with no stat, such as skins and specials.
	/// </summary>
	public enum Stat
	{
		None,
		Capacity,
		DeliverySpeed,
		Speed,
		FreezeStrength,
		LoadSpeed,
		IceQuality
	};
	
	/// <summary>
	/// Passed to each Upgrade and IAP to group it; nothing in this class branches on it.
	/// </summary>
	public enum SlotType
	{
		None,
		Truck,
		Depot,
		Skins,
		Special,
		IAP
	};
	
	/// <summary>
	/// Index into mIAPs, which Init sizes at a fixed 6 to match these six values; None and Invite
	/// get no entry, so GetIap returns null for them.
	/// </summary>
	public enum IAPs
	{
		None,
		Size1,
		Size2,
		Size3,
		Size4,
		Invite
	};
	
	/// <summary>
	/// Catalogue indexed by (int)Upgrades; slots Init does not fill stay null, which is why
	/// CalcMaxRanks checks each slot before reading it.
	/// </summary>
	private static Upgrade[] mUpgrades;
	/// <summary>
	/// Current value of each stat, indexed by (int)Stat: Init sets the base values and the Set*Stat
	/// methods add to them.
	/// </summary>
	private static float[] mStats;
	/// <summary>
	/// Ranks bought per stat, indexed by (int)Stat and starting at zero; changed only by adding
	/// through the Set*Rank methods.
	/// </summary>
	private static int[] mRanks;
	/// <summary>
	/// Per-stat rank cap built by CalcMaxRanks; null until that method first runs.
	/// </summary>
	private static int[] mMaxRanks;
	
	/// <summary>
	/// Coin packs indexed by (int)IAPs.
	/// </summary>
	private static IAP[] mIAPs;
	

	/// <summary>
	/// Builds all in-memory tables once; the mInit flag makes later calls do nothing until Reset
	/// clears it. The order inside matters: city ownership must be restored from PlayerPrefs before
	/// CalcMaxRanks runs at the end, because the caps depend on the bought-city count.
	/// </summary>
	public static void Init()
	{
		if (!mInit)
		{
			mInit = true;
			
			// Seven slots, one per Stat value, with slot 0 (None) left at 0. The base values are
			// Capacity 3, DeliverySpeed 2, Speed 1.8, FreezeStrength 0, LoadSpeed 2.5 and
			// IceQuality 10.
			mStats = new float[7];
			mStats[1] = 3;
			mStats[2] = 2;
			mStats[3] = 1.8f;
			mStats[4] = 0;
			mStats[5] = 2.5f;
			mStats[6] = 10;
			
			// Every rank starts at zero on each run, so a Reset drops the rank progress held here.
			mRanks = new int[7];
			mRanks[1] = 0;
			mRanks[2] = 0;
			mRanks[3] = 0;
			mRanks[4] = 0;
			mRanks[5] = 0;
			mRanks[6] = 0;
			
			// Sized from the enum so that any Upgrades value can index it without a bounds error,
			// even values left unfilled.
			mUpgrades = new Upgrade[System.Enum.GetNames(typeof(Upgrades)).Length];
			
			// Truck Upgrades
			mUpgrades[(int)Upgrades.Capacity1] = new Upgrade(Upgrades.Capacity1, Upgrades.None, Upgrades.Capacity2, SlotType.Truck, Stat.Capacity, "Capacity 1", "Increases the amount of ice cream the truck can hold.", "upgrade_truckcapacity", 400, 1, 1);
			mUpgrades[(int)Upgrades.Capacity2] = new Upgrade(Upgrades.Capacity2, Upgrades.Capacity1, Upgrades.Capacity3, SlotType.Truck, Stat.Capacity, "Capacity 2", "Increases the truck's capacity to hold ice cream.", "upgrade_truckcapacity", 2350, 1, 5);
			mUpgrades[(int)Upgrades.Capacity3] = new Upgrade(Upgrades.Capacity3, Upgrades.Capacity2, Upgrades.None, SlotType.Truck, Stat.Capacity, "Capacity 3", "Increases the truck's capacity to hold ice cream.", "upgrade_truckcapacity", 10000, 1, 8);
		
			// Delivery speed entries carry a negative per-rank value, like the load-speed series.
			// If each were added through SetTruckStat, all fifteen would move DeliverySpeed from 2
			// to 2 - 15 × 0.09375 = 0.59375.
			mUpgrades[(int)Upgrades.DeliverySpeed1] = new Upgrade(Upgrades.DeliverySpeed1, Upgrades.None, Upgrades.DeliverySpeed2, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 1", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 75, -0.09375f, 0);
			mUpgrades[(int)Upgrades.DeliverySpeed2] = new Upgrade(Upgrades.DeliverySpeed2, Upgrades.DeliverySpeed1, Upgrades.DeliverySpeed3, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 2", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 165, -0.09375f, 1);
			mUpgrades[(int)Upgrades.DeliverySpeed3] = new Upgrade(Upgrades.DeliverySpeed3, Upgrades.DeliverySpeed2, Upgrades.DeliverySpeed4, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 3", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 240, -0.09375f, 2);
			mUpgrades[(int)Upgrades.DeliverySpeed4] = new Upgrade(Upgrades.DeliverySpeed4, Upgrades.DeliverySpeed3, Upgrades.DeliverySpeed5, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 4", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 320, -0.09375f, 2);
			mUpgrades[(int)Upgrades.DeliverySpeed5] = new Upgrade(Upgrades.DeliverySpeed5, Upgrades.DeliverySpeed4, Upgrades.DeliverySpeed6, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 5", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 210, -0.09375f, 3);
			mUpgrades[(int)Upgrades.DeliverySpeed6] = new Upgrade(Upgrades.DeliverySpeed6, Upgrades.DeliverySpeed5, Upgrades.DeliverySpeed7, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 6", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 240, -0.09375f, 3);
			mUpgrades[(int)Upgrades.DeliverySpeed7] = new Upgrade(Upgrades.DeliverySpeed7, Upgrades.DeliverySpeed6, Upgrades.DeliverySpeed8, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 7", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 260, -0.09375f, 3);
			mUpgrades[(int)Upgrades.DeliverySpeed8] = new Upgrade(Upgrades.DeliverySpeed8, Upgrades.DeliverySpeed7, Upgrades.DeliverySpeed9, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 8", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 280, -0.09375f, 3);
			mUpgrades[(int)Upgrades.DeliverySpeed9] = new Upgrade(Upgrades.DeliverySpeed9, Upgrades.DeliverySpeed8, Upgrades.DeliverySpeed10, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 9", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 315, -0.09375f, 4);
			mUpgrades[(int)Upgrades.DeliverySpeed10] = new Upgrade(Upgrades.DeliverySpeed10, Upgrades.DeliverySpeed9, Upgrades.DeliverySpeed11, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 10", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 360, -0.09375f, 5);
			mUpgrades[(int)Upgrades.DeliverySpeed11] = new Upgrade(Upgrades.DeliverySpeed11, Upgrades.DeliverySpeed10, Upgrades.DeliverySpeed12, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 11", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 445, -0.09375f, 6);
			mUpgrades[(int)Upgrades.DeliverySpeed12] = new Upgrade(Upgrades.DeliverySpeed12, Upgrades.DeliverySpeed11, Upgrades.DeliverySpeed13, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 12", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 650, -0.09375f, 6);
			mUpgrades[(int)Upgrades.DeliverySpeed13] = new Upgrade(Upgrades.DeliverySpeed13, Upgrades.DeliverySpeed12, Upgrades.DeliverySpeed14, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 13", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 920, -0.09375f, 7);
			mUpgrades[(int)Upgrades.DeliverySpeed14] = new Upgrade(Upgrades.DeliverySpeed14, Upgrades.DeliverySpeed13, Upgrades.DeliverySpeed15, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 14", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 1360, -0.09375f, 8);
			// DeliverySpeed15 is the last entry built for this series, with None as its next id.
			mUpgrades[(int)Upgrades.DeliverySpeed15] = new Upgrade(Upgrades.DeliverySpeed15, Upgrades.DeliverySpeed14, Upgrades.None, SlotType.Truck, Stat.DeliverySpeed, "Delivery Speed 15", "Decreases the time needed for a truck to help a monster house.", "upgrade_deliveryspeed", 1880, -0.09375f, 8);
		
			// The speed series runs from Speed1 to Speed23 at 0.1 each; adding all 23 through
			// SetTruckStat would take Speed from 1.8 to 4.1.
			mUpgrades[(int)Upgrades.Speed1] = new Upgrade(Upgrades.Speed1, Upgrades.None, Upgrades.Speed2, SlotType.Truck, Stat.Speed, "Speed 1", "Increases the speed of the truck.", "upgrade_engine", 190, 0.1f, 0);
			mUpgrades[(int)Upgrades.Speed2] = new Upgrade(Upgrades.Speed2, Upgrades.Speed1, Upgrades.Speed3, SlotType.Truck, Stat.Speed, "Speed 2", "Increases the speed of the truck.", "upgrade_engine", 295, 0.1f, 1);
			mUpgrades[(int)Upgrades.Speed3] = new Upgrade(Upgrades.Speed3, Upgrades.Speed2, Upgrades.Speed4, SlotType.Truck, Stat.Speed, "Speed 3", "Increases the speed of the truck.", "upgrade_engine", 445, 0.1f, 1);
			mUpgrades[(int)Upgrades.Speed4] = new Upgrade(Upgrades.Speed4, Upgrades.Speed3, Upgrades.Speed5, SlotType.Truck, Stat.Speed, "Speed 4", "Increases the speed of the truck.", "upgrade_engine", 325, 0.1f, 2);
			mUpgrades[(int)Upgrades.Speed5] = new Upgrade(Upgrades.Speed5, Upgrades.Speed4, Upgrades.Speed6, SlotType.Truck, Stat.Speed, "Speed 5", "Increases the speed of the truck.", "upgrade_engine", 665, 0.1f, 2);
			mUpgrades[(int)Upgrades.Speed6] = new Upgrade(Upgrades.Speed6, Upgrades.Speed5, Upgrades.Speed7, SlotType.Truck, Stat.Speed, "Speed 6", "Increases the speed of the truck.", "upgrade_engine", 515, 0.1f, 3);
			mUpgrades[(int)Upgrades.Speed7] = new Upgrade(Upgrades.Speed7, Upgrades.Speed6, Upgrades.Speed8, SlotType.Truck, Stat.Speed, "Speed 7", "Increases the speed of the truck.", "upgrade_engine", 465, 0.1f, 3);
			mUpgrades[(int)Upgrades.Speed8] = new Upgrade(Upgrades.Speed8, Upgrades.Speed7, Upgrades.Speed9, SlotType.Truck, Stat.Speed, "Speed 8", "Increases the speed of the truck.", "upgrade_engine", 475, 0.1f, 3);
			mUpgrades[(int)Upgrades.Speed9] = new Upgrade(Upgrades.Speed9, Upgrades.Speed8, Upgrades.Speed10, SlotType.Truck, Stat.Speed, "Speed 9", "Increases the speed of the truck.", "upgrade_engine", 585, 0.1f, 4);
			mUpgrades[(int)Upgrades.Speed10] = new Upgrade(Upgrades.Speed10, Upgrades.Speed9, Upgrades.Speed11, SlotType.Truck, Stat.Speed, "Speed 10", "Increases the speed of the truck.", "upgrade_engine", 785, 0.1f, 4);
			mUpgrades[(int)Upgrades.Speed11] = new Upgrade(Upgrades.Speed11, Upgrades.Speed10, Upgrades.Speed12, SlotType.Truck, Stat.Speed, "Speed 11", "Increases the speed of the truck.", "upgrade_engine", 850, 0.1f, 4);
			mUpgrades[(int)Upgrades.Speed12] = new Upgrade(Upgrades.Speed12, Upgrades.Speed11, Upgrades.Speed13, SlotType.Truck, Stat.Speed, "Speed 12", "Increases the speed of the truck.", "upgrade_engine", 900, 0.1f, 5);
			mUpgrades[(int)Upgrades.Speed13] = new Upgrade(Upgrades.Speed13, Upgrades.Speed12, Upgrades.Speed14, SlotType.Truck, Stat.Speed, "Speed 13", "Increases the speed of the truck.", "upgrade_engine", 995, 0.1f, 5);
			mUpgrades[(int)Upgrades.Speed14] = new Upgrade(Upgrades.Speed14, Upgrades.Speed13, Upgrades.Speed15, SlotType.Truck, Stat.Speed, "Speed 14", "Increases the speed of the truck.", "upgrade_engine", 1110, 0.1f, 5);
			mUpgrades[(int)Upgrades.Speed15] = new Upgrade(Upgrades.Speed15, Upgrades.Speed14, Upgrades.Speed16, SlotType.Truck, Stat.Speed, "Speed 15", "Increases the speed of the truck.", "upgrade_engine", 1220, 0.1f, 6);
			mUpgrades[(int)Upgrades.Speed16] = new Upgrade(Upgrades.Speed16, Upgrades.Speed15, Upgrades.Speed17, SlotType.Truck, Stat.Speed, "Speed 16", "Increases the speed of the truck.", "upgrade_engine", 1455, 0.1f, 6);
			mUpgrades[(int)Upgrades.Speed17] = new Upgrade(Upgrades.Speed17, Upgrades.Speed16, Upgrades.Speed18, SlotType.Truck, Stat.Speed, "Speed 17", "Increases the speed of the truck.", "upgrade_engine", 1710, 0.1f, 6);
			mUpgrades[(int)Upgrades.Speed18] = new Upgrade(Upgrades.Speed18, Upgrades.Speed17, Upgrades.Speed19, SlotType.Truck, Stat.Speed, "Speed 18", "Increases the speed of the truck.", "upgrade_engine", 1640, 0.1f, 7);
			mUpgrades[(int)Upgrades.Speed19] = new Upgrade(Upgrades.Speed19, Upgrades.Speed18, Upgrades.Speed20, SlotType.Truck, Stat.Speed, "Speed 19", "Increases the speed of the truck.", "upgrade_engine", 1755, 0.1f, 7);
			mUpgrades[(int)Upgrades.Speed20] = new Upgrade(Upgrades.Speed20, Upgrades.Speed19, Upgrades.Speed21, SlotType.Truck, Stat.Speed, "Speed 20", "Increases the speed of the truck.", "upgrade_engine", 1885, 0.1f, 7);
			mUpgrades[(int)Upgrades.Speed21] = new Upgrade(Upgrades.Speed21, Upgrades.Speed20, Upgrades.Speed22, SlotType.Truck, Stat.Speed, "Speed 21", "Increases the speed of the truck.", "upgrade_engine", 2050, 0.1f, 8);
			mUpgrades[(int)Upgrades.Speed22] = new Upgrade(Upgrades.Speed22, Upgrades.Speed21, Upgrades.Speed23, SlotType.Truck, Stat.Speed, "Speed 22", "Increases the speed of the truck.", "upgrade_engine", 2630, 0.1f, 8);
			mUpgrades[(int)Upgrades.Speed23] = new Upgrade(Upgrades.Speed23, Upgrades.Speed22, Upgrades.None, SlotType.Truck, Stat.Speed, "Speed 23", "Increases the speed of the truck.", "upgrade_engine", 3140, 0.1f, 8);
			
			// Skins
			mUpgrades[(int)Upgrades.Skin1] = new Upgrade(Upgrades.Skin1, Upgrades.None, Upgrades.None, SlotType.Skins, Stat.None, "Normal skin", "This is the vanilla truck skin. Classic.", "skin_1_big", 0, 0, 0);
			mUpgrades[(int)Upgrades.Skin1].keep = true;
			mUpgrades[(int)Upgrades.Skin2] = new Upgrade(Upgrades.Skin2, Upgrades.None, Upgrades.None, SlotType.Skins, Stat.None, "Monsieur", "Deliver ice cream, like a sir!", "skin_2_big", 5000, 0, 0);
			mUpgrades[(int)Upgrades.Skin2].keep = true;
			mUpgrades[(int)Upgrades.Skin3] = new Upgrade(Upgrades.Skin3, Upgrades.None, Upgrades.None, SlotType.Skins, Stat.None, "Fez", "It\'s a fez. Fezzes are cool!", "skin_3_big", 10000, 0, 0);
			mUpgrades[(int)Upgrades.Skin3].keep = true;
			mUpgrades[(int)Upgrades.Skin4] = new Upgrade(Upgrades.Skin4, Upgrades.None, Upgrades.None, SlotType.Skins, Stat.None, "Propellor", "It won\'t make you fly, but it looks cool.", "skin_4_big", 20000, 0, 0);
			mUpgrades[(int)Upgrades.Skin4].keep = true;
			mUpgrades[(int)Upgrades.Skin5] = new Upgrade(Upgrades.Skin5, Upgrades.None, Upgrades.None, SlotType.Skins, Stat.None, "Wizard", "Let\'s add a little magic!", "skin_5_big", 20000, 0, 0);
			mUpgrades[(int)Upgrades.Skin5].keep = true;
			mUpgrades[(int)Upgrades.Skin6] = new Upgrade(Upgrades.Skin6, Upgrades.None, Upgrades.None, SlotType.Skins, Stat.None, "Irish", "Maybe you'll find a pot with gold?", "skin_6_big", 30000, 0, 0);
			mUpgrades[(int)Upgrades.Skin6].keep = true;
			mUpgrades[(int)Upgrades.Skin7] = new Upgrade(Upgrades.Skin7, Upgrades.None, Upgrades.None, SlotType.Skins, Stat.None, "Mexican", "Spice up your truck!", "skin_7_big", 30000, 0, 0);
			mUpgrades[(int)Upgrades.Skin7].keep = true;
			
			// Specials
			mUpgrades[(int)Upgrades.Magnet] = new Upgrade(Upgrades.Magnet, Upgrades.None, Upgrades.None, SlotType.Special, Stat.None, "Coin Magnet", "Tired of picking up all of those coins? This magnet will do it for you!", "magnet", 20000, 0, 0);
			
			// The specials, like the skins, use Stat.None and no chain neighbours, so they add
			// nothing to the per-stat caps counted by GetNumberOfAvailableUpgrades.
			mUpgrades[(int)Upgrades.CoinBoost] = new Upgrade(Upgrades.CoinBoost, Upgrades.None, Upgrades.None, SlotType.Special, Stat.None, "Coin Boost", "Invest in the coin boost to get 20% more coins every time you play.", "boost_coin", 12000, 0, 0);
			mUpgrades[(int)Upgrades.XPBoost] = new Upgrade(Upgrades.XPBoost, Upgrades.None, Upgrades.None, SlotType.Special, Stat.None, "XP Boost", "Want to unlock cities more quickly? Buy this XP boost for 20% more experience!", "boost_xp", 12000, 0, 0);
			
			// Depot Upgrades
			mTruckDepotTreshold = 70;
			// Depot series use the same constructor shape and the same shared mStats array as the
			// truck ones. FreezeStrength starts at 0, so at 1 per rank all sixteen entries would
			// bring it to 16.
			mUpgrades[(int)Upgrades.Freeze1] = new Upgrade(Upgrades.Freeze1, Upgrades.None, Upgrades.Freeze2, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 1", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 50, 1, 0);
			mUpgrades[(int)Upgrades.Freeze2] = new Upgrade(Upgrades.Freeze2, Upgrades.Freeze1, Upgrades.Freeze3, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 2", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 85, 1, 0);
			mUpgrades[(int)Upgrades.Freeze3] = new Upgrade(Upgrades.Freeze3, Upgrades.Freeze2, Upgrades.Freeze4, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 3", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 105, 1, 1);
			mUpgrades[(int)Upgrades.Freeze4] = new Upgrade(Upgrades.Freeze4, Upgrades.Freeze3, Upgrades.Freeze5, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 4", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 135, 1, 1);
			mUpgrades[(int)Upgrades.Freeze5] = new Upgrade(Upgrades.Freeze5, Upgrades.Freeze4, Upgrades.Freeze6, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 5", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 155, 1, 1);
			mUpgrades[(int)Upgrades.Freeze6] = new Upgrade(Upgrades.Freeze6, Upgrades.Freeze5, Upgrades.Freeze7, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 6", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 205, 1, 2);
			mUpgrades[(int)Upgrades.Freeze7] = new Upgrade(Upgrades.Freeze7, Upgrades.Freeze6, Upgrades.Freeze8, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 7", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 310, 1, 2);
			mUpgrades[(int)Upgrades.Freeze8] = new Upgrade(Upgrades.Freeze8, Upgrades.Freeze7, Upgrades.Freeze9, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 8", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 360, 1, 2);
			mUpgrades[(int)Upgrades.Freeze9] = new Upgrade(Upgrades.Freeze9, Upgrades.Freeze8, Upgrades.Freeze10, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 9", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 395, 1, 3);
			mUpgrades[(int)Upgrades.Freeze10] = new Upgrade(Upgrades.Freeze10, Upgrades.Freeze9, Upgrades.Freeze11, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 10", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 425, 1, 3);
			mUpgrades[(int)Upgrades.Freeze11] = new Upgrade(Upgrades.Freeze11, Upgrades.Freeze10, Upgrades.Freeze12, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 11", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 455, 1, 3);
			mUpgrades[(int)Upgrades.Freeze12] = new Upgrade(Upgrades.Freeze12, Upgrades.Freeze11, Upgrades.Freeze13, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 12", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 595, 1, 4);
			mUpgrades[(int)Upgrades.Freeze13] = new Upgrade(Upgrades.Freeze13, Upgrades.Freeze12, Upgrades.Freeze14, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 13", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 705, 1, 5);
			mUpgrades[(int)Upgrades.Freeze14] = new Upgrade(Upgrades.Freeze14, Upgrades.Freeze13, Upgrades.Freeze15, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 14", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 1095, 1, 6);
			mUpgrades[(int)Upgrades.Freeze15] = new Upgrade(Upgrades.Freeze15, Upgrades.Freeze14, Upgrades.Freeze16, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 15", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 2505, 1, 7);
			mUpgrades[(int)Upgrades.Freeze16] = new Upgrade(Upgrades.Freeze16, Upgrades.Freeze15, Upgrades.None, SlotType.Depot, Stat.FreezeStrength, "Freeze Strength 16", "Increases the depot\'s freezing capability. The ice cream will take longer to melt.", "upgrade_freezestrength", 3145, 1, 8);
			
			// Load speed also uses a negative per-rank value: if all fifteen were added through
			// SetDepotStat, LoadSpeed would fall from 2.5 to 2.5 - 15 × 0.125 = 0.625.
			mUpgrades[(int)Upgrades.LoadSpeed1] = new Upgrade(Upgrades.LoadSpeed1, Upgrades.None, Upgrades.LoadSpeed2, SlotType.Depot, Stat.LoadSpeed, "Load Speed 1", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 125, -0.125f, 0);
			mUpgrades[(int)Upgrades.LoadSpeed2] = new Upgrade(Upgrades.LoadSpeed2, Upgrades.LoadSpeed1, Upgrades.LoadSpeed3, SlotType.Depot, Stat.LoadSpeed, "Load Speed 2", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 155, -0.125f, 1);
			mUpgrades[(int)Upgrades.LoadSpeed3] = new Upgrade(Upgrades.LoadSpeed3, Upgrades.LoadSpeed2, Upgrades.LoadSpeed4, SlotType.Depot, Stat.LoadSpeed, "Load Speed 3", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 130, -0.125f, 1);
			mUpgrades[(int)Upgrades.LoadSpeed4] = new Upgrade(Upgrades.LoadSpeed4, Upgrades.LoadSpeed3, Upgrades.LoadSpeed5, SlotType.Depot, Stat.LoadSpeed, "Load Speed 4", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 140, -0.125f, 2);
			mUpgrades[(int)Upgrades.LoadSpeed5] = new Upgrade(Upgrades.LoadSpeed5, Upgrades.LoadSpeed4, Upgrades.LoadSpeed6, SlotType.Depot, Stat.LoadSpeed, "Load Speed 5", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 215, -0.125f, 2);
			mUpgrades[(int)Upgrades.LoadSpeed6] = new Upgrade(Upgrades.LoadSpeed6, Upgrades.LoadSpeed5, Upgrades.LoadSpeed7, SlotType.Depot, Stat.LoadSpeed, "Load Speed 6", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 175, -0.125f, 3);
			mUpgrades[(int)Upgrades.LoadSpeed7] = new Upgrade(Upgrades.LoadSpeed7, Upgrades.LoadSpeed6, Upgrades.LoadSpeed8, SlotType.Depot, Stat.LoadSpeed, "Load Speed 7", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 185, -0.125f, 3);
			mUpgrades[(int)Upgrades.LoadSpeed8] = new Upgrade(Upgrades.LoadSpeed8, Upgrades.LoadSpeed7, Upgrades.LoadSpeed9, SlotType.Depot, Stat.LoadSpeed, "Load Speed 8", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 295, -0.125f, 3);
			mUpgrades[(int)Upgrades.LoadSpeed9] = new Upgrade(Upgrades.LoadSpeed9, Upgrades.LoadSpeed8, Upgrades.LoadSpeed10, SlotType.Depot, Stat.LoadSpeed, "Load Speed 9", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 395, -0.125f, 4);
			mUpgrades[(int)Upgrades.LoadSpeed10] = new Upgrade(Upgrades.LoadSpeed10, Upgrades.LoadSpeed9, Upgrades.LoadSpeed11, SlotType.Depot, Stat.LoadSpeed, "Load Speed 10", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 325, -0.125f, 5);
			mUpgrades[(int)Upgrades.LoadSpeed11] = new Upgrade(Upgrades.LoadSpeed11, Upgrades.LoadSpeed10, Upgrades.LoadSpeed12, SlotType.Depot, Stat.LoadSpeed, "Load Speed 11", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 495, -0.125f, 6);
			mUpgrades[(int)Upgrades.LoadSpeed12] = new Upgrade(Upgrades.LoadSpeed12, Upgrades.LoadSpeed11, Upgrades.LoadSpeed13, SlotType.Depot, Stat.LoadSpeed, "Load Speed 12", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 675, -0.125f, 6);
			mUpgrades[(int)Upgrades.LoadSpeed13] = new Upgrade(Upgrades.LoadSpeed13, Upgrades.LoadSpeed12, Upgrades.LoadSpeed14, SlotType.Depot, Stat.LoadSpeed, "Load Speed 13", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 860, -0.125f, 7);
			mUpgrades[(int)Upgrades.LoadSpeed14] = new Upgrade(Upgrades.LoadSpeed14, Upgrades.LoadSpeed13, Upgrades.LoadSpeed15, SlotType.Depot, Stat.LoadSpeed, "Load Speed 14", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 1135, -0.125f, 7);
			mUpgrades[(int)Upgrades.LoadSpeed15] = new Upgrade(Upgrades.LoadSpeed15, Upgrades.LoadSpeed14, Upgrades.None, SlotType.Depot, Stat.LoadSpeed, "Load Speed 15", "Decreases the time needed to fill up a truck at the depot.", "upgrade_loadspeed", 1695, -0.125f, 8);
			
			// Ice quality starts at 10; its 23 entries at 1 each would reach 33 if all were added.
			mUpgrades[(int)Upgrades.IceQuality1] = new Upgrade(Upgrades.IceQuality1, Upgrades.None, Upgrades.IceQuality2, SlotType.Depot, Stat.IceQuality, "Ice Quality 1", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 140, 1, 0);
			mUpgrades[(int)Upgrades.IceQuality2] = new Upgrade(Upgrades.IceQuality2, Upgrades.IceQuality1, Upgrades.IceQuality3, SlotType.Depot, Stat.IceQuality, "Ice Quality 2", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 155, 1, 1);
			mUpgrades[(int)Upgrades.IceQuality3] = new Upgrade(Upgrades.IceQuality3, Upgrades.IceQuality2, Upgrades.IceQuality4, SlotType.Depot, Stat.IceQuality, "Ice Quality 3", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 260, 1, 2);
			mUpgrades[(int)Upgrades.IceQuality4] = new Upgrade(Upgrades.IceQuality4, Upgrades.IceQuality3, Upgrades.IceQuality5, SlotType.Depot, Stat.IceQuality, "Ice Quality 4", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 315, 1, 2);
			mUpgrades[(int)Upgrades.IceQuality5] = new Upgrade(Upgrades.IceQuality5, Upgrades.IceQuality4, Upgrades.IceQuality6, SlotType.Depot, Stat.IceQuality, "Ice Quality 5", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 350, 1, 2);
			mUpgrades[(int)Upgrades.IceQuality6] = new Upgrade(Upgrades.IceQuality6, Upgrades.IceQuality5, Upgrades.IceQuality7, SlotType.Depot, Stat.IceQuality, "Ice Quality 6", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 405, 1, 3);
			mUpgrades[(int)Upgrades.IceQuality7] = new Upgrade(Upgrades.IceQuality7, Upgrades.IceQuality6, Upgrades.IceQuality8, SlotType.Depot, Stat.IceQuality, "Ice Quality 7", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 460, 1, 3);
			mUpgrades[(int)Upgrades.IceQuality8] = new Upgrade(Upgrades.IceQuality8, Upgrades.IceQuality7, Upgrades.IceQuality9, SlotType.Depot, Stat.IceQuality, "Ice Quality 8", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 480, 1, 3);
			mUpgrades[(int)Upgrades.IceQuality9] = new Upgrade(Upgrades.IceQuality9, Upgrades.IceQuality8, Upgrades.IceQuality10, SlotType.Depot, Stat.IceQuality, "Ice Quality 9", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 495, 1, 4);
			mUpgrades[(int)Upgrades.IceQuality10] = new Upgrade(Upgrades.IceQuality10, Upgrades.IceQuality9, Upgrades.IceQuality11, SlotType.Depot, Stat.IceQuality, "Ice Quality 10", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 620, 1, 4);
			mUpgrades[(int)Upgrades.IceQuality11] = new Upgrade(Upgrades.IceQuality11, Upgrades.IceQuality10, Upgrades.IceQuality12, SlotType.Depot, Stat.IceQuality, "Ice Quality 11", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 665, 1, 4);
			mUpgrades[(int)Upgrades.IceQuality12] = new Upgrade(Upgrades.IceQuality12, Upgrades.IceQuality11, Upgrades.IceQuality13, SlotType.Depot, Stat.IceQuality, "Ice Quality 12", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 780, 1, 4);
			mUpgrades[(int)Upgrades.IceQuality13] = new Upgrade(Upgrades.IceQuality13, Upgrades.IceQuality12, Upgrades.IceQuality14, SlotType.Depot, Stat.IceQuality, "Ice Quality 13", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 515, 1, 5);
			mUpgrades[(int)Upgrades.IceQuality14] = new Upgrade(Upgrades.IceQuality14, Upgrades.IceQuality13, Upgrades.IceQuality15, SlotType.Depot, Stat.IceQuality, "Ice Quality 14", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 835, 1, 5);
			mUpgrades[(int)Upgrades.IceQuality15] = new Upgrade(Upgrades.IceQuality15, Upgrades.IceQuality14, Upgrades.IceQuality16, SlotType.Depot, Stat.IceQuality, "Ice Quality 15", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 885, 1, 6);
			mUpgrades[(int)Upgrades.IceQuality16] = new Upgrade(Upgrades.IceQuality16, Upgrades.IceQuality15, Upgrades.IceQuality17, SlotType.Depot, Stat.IceQuality, "Ice Quality 16", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 965, 1, 6);
			mUpgrades[(int)Upgrades.IceQuality17] = new Upgrade(Upgrades.IceQuality17, Upgrades.IceQuality16, Upgrades.IceQuality18, SlotType.Depot, Stat.IceQuality, "Ice Quality 17", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 1005, 1, 6);
			mUpgrades[(int)Upgrades.IceQuality18] = new Upgrade(Upgrades.IceQuality18, Upgrades.IceQuality17, Upgrades.IceQuality19, SlotType.Depot, Stat.IceQuality, "Ice Quality 18", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 1145, 1, 7);
			mUpgrades[(int)Upgrades.IceQuality19] = new Upgrade(Upgrades.IceQuality19, Upgrades.IceQuality18, Upgrades.IceQuality20, SlotType.Depot, Stat.IceQuality, "Ice Quality 19", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 1395, 1, 7);
			mUpgrades[(int)Upgrades.IceQuality20] = new Upgrade(Upgrades.IceQuality20, Upgrades.IceQuality19, Upgrades.IceQuality21, SlotType.Depot, Stat.IceQuality, "Ice Quality 20", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 1560, 1, 7);
			mUpgrades[(int)Upgrades.IceQuality21] = new Upgrade(Upgrades.IceQuality21, Upgrades.IceQuality20, Upgrades.IceQuality22, SlotType.Depot, Stat.IceQuality, "Ice Quality 21", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 1800, 1, 8);
			mUpgrades[(int)Upgrades.IceQuality22] = new Upgrade(Upgrades.IceQuality22, Upgrades.IceQuality21, Upgrades.IceQuality23, SlotType.Depot, Stat.IceQuality, "Ice Quality 22", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 2140, 1, 8);
			mUpgrades[(int)Upgrades.IceQuality23] = new Upgrade(Upgrades.IceQuality23, Upgrades.IceQuality22, Upgrades.None, SlotType.Depot, Stat.IceQuality, "Ice Quality 23", "Deliver ice cream that's even more delicious. You will earn more coins!", "upgrade_icequality", 2705, 1, 8);
		
			// Six slots to match IAPs; None (0) and Invite (5) are left null.
			mIAPs = new IAP[6];
			mIAPs[(int)IAPs.Size1] = new IAP(IAPs.Size1, SlotType.IAP, "5000 coins", "Scoop of coins", 99, 5000, "iapcoins_scoop", false, "");
			
			mIAPs[(int)IAPs.Size2] = new IAP(IAPs.Size2, SlotType.IAP, "30000 coins", "Horn of coins", 199, 30000, "iapcoins_horn", false, "15k");
			
			mIAPs[(int)IAPs.Size3] = new IAP(IAPs.Size3, SlotType.IAP, "50000 coins", "Crate full of coins", 299, 50000, "iapcoins_crate", true, "20k");
			
			mIAPs[(int)IAPs.Size4] = new IAP(IAPs.Size4, SlotType.IAP, "200000 coins", "A truckload of coins, for all your shiny needs", 399, 200000, "iapcoins_truck", false, "");
			
			// The first urban city is forced to owned. A missing key is created as 1 and a stored
			// 0 is overwritten with 1, so the check below always marks it purchased.
			if(!PlayerPrefs.HasKey("UrbanCity1"))
				PlayerPrefs.SetInt("UrbanCity1",1);
			
			if(PlayerPrefs.GetInt("UrbanCity1")==0)
				PlayerPrefs.SetInt("UrbanCity1", 1);
			
			// Check cities if owned

			if(PlayerPrefs.GetInt("UrbanCity1")==1)
				CityInfo.GetCity(Environment.Type.Urban, 1).purchased=true;
			// PlayerPrefs.GetInt returns 0 for a missing key, so a city whose key was never
			// written is not marked. Only the exact value 1 marks a city purchased, and nothing
			// here clears a flag CityInfo already holds.
			if(PlayerPrefs.GetInt("UrbanCity2")==1)
				CityInfo.GetCity(Environment.Type.Urban, 2).purchased=true;
			if(PlayerPrefs.GetInt("UrbanCity3")==1)
				CityInfo.GetCity(Environment.Type.Urban, 3).purchased=true;
			
			if(PlayerPrefs.GetInt("ForestCity1")==1)
				CityInfo.GetCity(Environment.Type.Forest, 1).purchased=true;
			if(PlayerPrefs.GetInt("ForestCity2")==1)
				CityInfo.GetCity(Environment.Type.Forest, 2).purchased=true;
			if(PlayerPrefs.GetInt("ForestCity3")==1)
				CityInfo.GetCity(Environment.Type.Forest, 3).purchased=true;
			
			if(PlayerPrefs.GetInt("DesertCity1")==1)
				CityInfo.GetCity(Environment.Type.Desert, 1).purchased=true;
			if(PlayerPrefs.GetInt("DesertCity2")==1)
				CityInfo.GetCity(Environment.Type.Desert, 2).purchased=true;
			if(PlayerPrefs.GetInt("DesertCity3")==1)
				CityInfo.GetCity(Environment.Type.Desert, 3).purchased=true;
			
			// The saved skin is an offset from Skin1: a stored 2 selects Skin3. setSkinIndex
			// writes the same offset back, so this branch leaves the saved value unchanged.
			if(PlayerPrefs.HasKey("selectedSkin")){
				setSkinIndex(Upgrades.Skin1 + PlayerPrefs.GetInt("selectedSkin"));
			}
			else{
				// First run with no saved skin: the default skin is marked owned and selected.
				// Selecting it also writes the selectedSkin key, so later runs take the branch
				// above.
				GetUpgrade(Upgrades.Skin1).purchased=true;
				setSkinIndex(Upgrades.Skin1);
			}
			// Must come last, after the city flags are restored, because the caps depend on
			// CityInfo.GetBoughtCityAmount.
			CalcMaxRanks();
		}
	}
	/// <summary>
	/// Guards Init; only Reset sets it back to false.
	/// </summary>
	private static bool mInit = false;
	
	/// <summary>
	/// Rebuilds stats, ranks and catalogue objects from scratch, so state held only in memory is
	/// lost: ranks, stat bonuses and anything set on the old Upgrade entries. Data kept in
	/// PlayerPrefs, such as money, the city keys and the selected skin, is untouched and read back
	/// by Init.
	/// </summary>
	public static void Reset()
	{
		mInit = false;
		Init();
	}
	
	/// <summary>
	/// The balance lives only in PlayerPrefs, so it needs no Init and survives Reset; a missing key
	/// reads as 0.
	/// </summary>
	public static int GetMoney()
	{
		return PlayerPrefs.GetInt("money");
	}
	
	/// <summary>
	/// Overwrites the balance outright; no lower bound is applied, so a negative value is stored as
	/// given.
	/// </summary>
	public static void SetMoney(int givenAmount)
	{
		PlayerPrefs.SetInt("money",givenAmount);
	}
	
	/// <summary>
	/// Read-modify-write on the same key; pass a negative amount to spend. The int addition is
	/// unchecked by default in C#, so a total past int.MaxValue wraps to a negative number.
	/// </summary>
	public static void AddMoney(int givenAmount)
	{
		PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money") + givenAmount);
	}
	
	/// <summary>
	/// Truck and depot getters read the same mStats array; the split is in the name only, so either
	/// works for any Stat. Indexing throws if Init has not run, since mStats is still null.
	/// </summary>
	public static float GetTruckStat(Stat givenStat)
	{
		return mStats[(int)givenStat];
	}
	
	public static float GetDepotStat(Stat givenStat)
	{
		return mStats[(int)givenStat];
	}
	
	/// <summary>
	/// Despite the name, this adds givenInfluence to the current value rather than replacing it.
	/// Starting from Speed 1.8, three calls with 0.1 give about 2.1, and a negative influence
	/// lowers the value.
	/// </summary>
	public static void SetTruckStat(Stat givenStat, float givenInfluence)
	{
		mStats[(int)givenStat] += givenInfluence;
	}
	
	/// <summary>
	/// Adds into the same shared array as SetTruckStat, so a value added here is also visible
	/// through GetTruckStat.
	/// </summary>
	public static void SetDepotStat(Stat givenStat, float givenInfluence)
	{
		mStats[(int)givenStat] += givenInfluence;
	}
	
	/// <summary>
	/// Reads the same mRanks slot as GetDepotRank.
	/// </summary>
	public static int GetTruckRank(Stat givenStat)
	{
		return mRanks[(int)givenStat];
	}
	
	public static int GetDepotRank(Stat givenStat)
	{
		return mRanks[(int)givenStat];
	}
	
	/// <summary>
	/// Returns the cap from the last CalcMaxRanks run; it does not follow later city purchases
	/// until that method runs again.
	/// </summary>
	public static int GetMaxRank(Stat givenStat)
	{
		return mMaxRanks[(int)givenStat];
	}
	
	/// <summary>
	/// Adds to the stored rank; passing 1 records one bought rank. Nothing here compares the result
	/// with mMaxRanks.
	/// </summary>
	public static void SetTruckRank(Stat givenStat, int givenInfluence)
	{
		mRanks[(int)givenStat] += givenInfluence;
	}
	
	public static void SetDepotRank(Stat givenStat, int givenInfluence)
	{
		mRanks[(int)givenStat] += givenInfluence;
	}
	
	/// <summary>
	/// Counts, per stat, the catalogue entries unlocked by the number of bought cities. An entry
	/// counts when its cityRequirement is strictly less than that number: with two cities bought,
	/// entries needing 0 or 1 count and those needing 2 or more do not. The array is reallocated on
	/// each call, so earlier caps are discarded.
	/// </summary>
	public static void CalcMaxRanks()
	{
		// Sized from the Stat enum so that every (int)stat found in the catalogue is a valid
		// index.
		mMaxRanks = new int[System.Enum.GetNames(typeof(Stat)).Length];
		for (int i = 0; i < mMaxRanks.Length; i++)
		{
			mMaxRanks[i] = 0;
		}
		int cityAmount = CityInfo.GetBoughtCityAmount();
		for (int i = 0; i < mUpgrades.Length; i++)
		{
			// Skips enum values that Init never filled.
			if (mUpgrades[i] != null)
			{
				if (mUpgrades[i].cityRequirement < cityAmount)
				{
					// Entries with Stat.None, the skins and specials, land in slot 0.
					mMaxRanks[(int)mUpgrades[i].stat]++;
				}
			}
		}
	}
	
	/// <summary>
	/// Counts stats, not upgrades: a stat with three ranks still buyable adds only 1, so the result
	/// is at most six. For example, a Capacity cap of 2 with rank 1 adds one, while a Speed cap of
	/// 0 with rank 0 adds nothing. Requires CalcMaxRanks to have run, since mMaxRanks is null
	/// before that.
	/// </summary>
	public static int GetNumberOfAvailableUpgrades()
	{
		int availableCount = 0;
		// Starts at 1 so the None bucket, which collects skins and specials, is ignored.
		for (int i = 1; i < mMaxRanks.Length; i++)
		{
			if (mMaxRanks[i] > mRanks[i])
			{
				availableCount++;
			}
		}
		return availableCount;
	}
    
    /// <summary>
    /// Selected skin stored as an offset from Skin1, the same form that is saved under
    /// selectedSkin.
    /// </summary>
    private static int skinIndex = 0;

    public static int getSkinIndex()
    {
        return skinIndex;
    }

    /// <summary>
    /// Expects one of Skin1 to Skin7; the offset is stored without a range check, so Skin4 gives 3.
    /// It updates the offset, the enum field and PlayerPrefs together so that all three agree.
    /// </summary>
    public static void setSkinIndex(Upgrades givenUpgrade)
    {
        skinIndex = (int)givenUpgrade - (int)Purchases.Upgrades.Skin1;
        selectedSkin = givenUpgrade;
        PlayerPrefs.SetInt("selectedSkin",skinIndex);
    }

	/// <summary>
	/// Returns null for enum values with no catalogue entry, such as None, and throws if Init has
	/// not run.
	/// </summary>
	public static Upgrade GetUpgrade(Upgrades givenUpgrade)
	{
		return mUpgrades[(int)givenUpgrade];
	}
	
	public static IAP GetIap(IAPs givenIap)
	{
		return mIAPs[(int)givenIap];
	}
	
	/// <summary>
	/// Returns the live array, not a copy, so changes a caller makes to it or its entries affect
	/// the shared catalogue; it may contain null slots.
	/// </summary>
	public static Upgrade[] GetUpgradeArray()
	{
		return mUpgrades;
	}
	
	/// <summary>
	/// Returns the live IAP array, including its null slots for None and Invite.
	/// </summary>
	public static IAP[] GetIapArray()
	{
		return mIAPs;
	}
	
	private static int mTruckDepotTreshold;
}
