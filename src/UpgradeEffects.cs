/*
 * Recomputes static effect settings from purchased upgrades: truck fire, depot loading particles
 * and nom counts. Each group is reset to zero first. Tiers are then checked from weakest to
 * strongest, so the highest owned tier wins regardless of which lower tiers were bought.
 */
using UnityEngine;

public class UpgradeEffects {
	public UpgradeEffects() {
	}

	public static void SetUpgradeEffectValues() {
		// Reset defaults
		TruckFire.activeTime = 0;
		TruckFire.fireEmission = 0;

		// Set values dependant on bought upgrades
		if(Purchases.GetUpgrade(Purchases.Upgrades.Speed6).purchased ) {
			TruckFire.activeTime 	= 0.5f;
			TruckFire.fireEmission 	= 5;
		}

		if(Purchases.GetUpgrade(Purchases.Upgrades.Speed8).purchased ) {
			TruckFire.activeTime 	= 1f;
			TruckFire.fireEmission 	= 15;
		}

		// Checked after Speed8, so owning Speed12 overrides it with the longest fire time.
		if(Purchases.GetUpgrade(Purchases.Upgrades.Speed12).purchased ) {
			TruckFire.activeTime 	= 1.5f;
			TruckFire.fireEmission 	= 15;
		}


		// A rate of 0 stops LoadVacuum from emitting; the three load speed tiers give 10, 30 and
		// 50 particles per second.
		LoadVacuum.particlesPerSecond = 0;

		if (Purchases.GetUpgrade (Purchases.Upgrades.LoadSpeed3).purchased) {
			LoadVacuum.particlesPerSecond = 10;
		}
		if (Purchases.GetUpgrade (Purchases.Upgrades.LoadSpeed7).purchased) {
			LoadVacuum.particlesPerSecond = 30;
		}
		if (Purchases.GetUpgrade (Purchases.Upgrades.LoadSpeed12).purchased) {
			LoadVacuum.particlesPerSecond = 50;
		}

		// The value ranges from 0 to 3 following the three ice quality tiers.
		Nommer.noms = 0;

		if(Purchases.GetUpgrade(Purchases.Upgrades.IceQuality4).purchased) {
			Nommer.noms = 1;
		}
		if(Purchases.GetUpgrade(Purchases.Upgrades.IceQuality8).purchased) {
			Nommer.noms = 2;
		}
		if(Purchases.GetUpgrade(Purchases.Upgrades.IceQuality13).purchased) {
			Nommer.noms = 3;
		}

	}
}
