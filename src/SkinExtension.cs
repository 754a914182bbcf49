/*
 * Maps a skin upgrade to the sprite name prefix for that skin; Skin2 through Skin7 each return a
 * prefix, and any other upgrade returns an empty string.
 */
using UnityEngine;

public static class SkinExtension {
	
	public static string skinString(this Purchases.Upgrades self) {
		
		if (self == Purchases.Upgrades.Skin2) //monsieur
			return "skin_monsieur_";
		if (self == Purchases.Upgrades.Skin3) //fez
			return "skin_fez_";
		if (self == Purchases.Upgrades.Skin4) //Helicopter
			return "skin_propellor_";
		if (self == Purchases.Upgrades.Skin5)  //Wizard
			return "skin_wizard_";
		if (self == Purchases.Upgrades.Skin6) //Irish
			return "skin_irish_";
		if (self == Purchases.Upgrades.Skin7) //Mexican
			return "skin_mexican_";
		else
			return string.Empty;
	}
}
