/*
 * Debug cheat panel: in debug builds, clicking the logo toggles buttons numbered 1 to n. Each
 * button sends BuyMin its own number, which buys lower cities, grants XP and applies upgrades,
 * then returns to the menu. Handlers are reached by name strings, so renaming them breaks the
 * buttons.
 */
using UnityEngine;

public class Ralmerix : MonoBehaviour {
	public UIButtonMessage logoButton;

	public GameObject ui;
	public UIButtonMessageArg[] buttons;

	private void Start() {
		logoButton.target = gameObject;
		logoButton.functionName = "LogoClicked";
	}

	private void LogoClicked() {
		if(Debug.isDebugBuild) {
			ui.SetActive(!ui.activeSelf);
			if(ui.activeSelf) {
				for(int i=0; i<buttons.Length; ++i) {
					int j = i+1;
					buttons[i].GetComponentInChildren<UILabel>().text = j.ToString();
					buttons[i].target = gameObject;
					buttons[i].functionName = "BuyMin";
					buttons[i].arg = j;
				}
			}
		}
	}

	private void Update() {

	}

	private void BuyCity(int city) {
		if(city > 0){
			var c = CityInfo.GetCity(city);
			c.Buy();
		}
	}

	private void BuyUpgrades(int city) {
		if(city >= 1){
			var u = Purchases.GetUpgradeArray();
			for (int i=0;i<u.Length;++i) {
				// Applies only unpurchased upgrades that are below the given city and are part of
				// a chain, that is, have a requirement or a follow-up.
				if(u[i] != null && u[i].cityRequirement < city && !u[i].purchased && (u[i].requirement != Purchases.Upgrades.None || u[i].followUp != Purchases.Upgrades.None)) {
					u[i].Apply();
				}
			}
		}
	}

	private void BuyMin(int city) {
		for(int i=1;i<city;++i) {
			BuyCity(i);
		}
		// Brings the XP total to the previous city's requirement plus half the current requirement
		// read before the add. Example: xp 100, previous requirement 500, current requirement 200
		// gives 500 - 100 + 100 = 500 added.
		CityInfo.AddXP(CityInfo.GetCity(city-1).xpRequirement-CityInfo.xp + CityInfo.GetCurrentXPRequirement()/2);
		BuyUpgrades(city-1);
		Purchases.CalcMaxRanks();

		Environment.currentCity = 0;
		LoadingScreenController.instance.Load("menu");
	}

	private void StartTutorial() {
		Environment.currentEnvironment = Environment.Type.Urban;
		Environment.currentCity = 1;
		var c = CityInfo.GetCity(Environment.currentEnvironment, Environment.currentCity);
		if(c.levelCount > 0) {
			World.level = "level1";
			World.city = c;
			Debug.Log(">>>Start Tutorial: " + World.city.environment.environmentString() + World.city.index + ": " + World.level);
			// Loads with info, so the tutorial screen for the current level shorthand, if any,
			// appears over the loading overlay.
			LoadingScreenController.instance.LoadWithInfo("Game");
		} else {
			Debug.Log(">>>Whoops! no levels for this city!");
		}

	}
}
