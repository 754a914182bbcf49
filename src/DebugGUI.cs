/*
 * Holds the debug menu actions: money, city unlocks and purchases, XP, a level picker and the
 * daily gift. Popups move by tweening their UIAnchor offset, to (0,0) to show and to (0,1) in
 * CancelPopups to hide. City changes are followed by a MatchCityStatus broadcast under the main
 * menu anchor, so every city button redraws.
 */
using UnityEngine;


public class DebugGUI : MonoBehaviour {

	public Menu menuref = null;
	
	public GameObject mainMenuAnchorGO 		= null;
	public GameObject DebugPanelGO 			= null;
	public GameObject perfResetConfirmGO 	= null;
	public GameObject levelPanelGO			= null;
	public GameObject iapPardonGO			= null;
	
	public GameObject levelDebugButtonPF 	= null;
	
	public void PerfResetConfirm()
	{
		// The overlay comes on before the confirm popup slides in.
		menuref.ToggleOverlay(true);
		Go.to(perfResetConfirmGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,0)).setEaseType(EaseType.CircOut));
	}
	
	public void DebugMoney()
	{
		menuref.AddMoney(9001);	
	}
	
	public void DebugUnlockCities()
	{
		// Cities 1 to 3 of each environment get timesPlayed set to 10. City 0 is left as it is.
		CityInfo.GetCity(Environment.Type.Urban,1).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Urban,2).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Urban,3).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Forest,1).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Forest,2).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Forest,3).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Desert,1).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Desert,2).timesPlayed = 10;
		CityInfo.GetCity(Environment.Type.Desert,3).timesPlayed = 10;
		
		mainMenuAnchorGO.BroadcastMessage("MatchCityStatus");
	}
	public void DebugBuyCities()
	{
		CityInfo.GetCity(Environment.Type.Urban,1).purchased = true;
		CityInfo.GetCity(Environment.Type.Urban,2).purchased = true;
		CityInfo.GetCity(Environment.Type.Urban,3).purchased = true;
		CityInfo.GetCity(Environment.Type.Forest,1).purchased = true;
		CityInfo.GetCity(Environment.Type.Forest,2).purchased = true;
		CityInfo.GetCity(Environment.Type.Forest,3).purchased = true;
		CityInfo.GetCity(Environment.Type.Desert,1).purchased = true;
		CityInfo.GetCity(Environment.Type.Desert,2).purchased = true;
		CityInfo.GetCity(Environment.Type.Desert,3).purchased = true;
		mainMenuAnchorGO.BroadcastMessage("MatchCityStatus");
		// Purchases.CalcMaxRanks runs again after the owned cities change.
		Purchases.CalcMaxRanks();
	}
	
	public void DebugAddXP()
	{
		// Adds 200 XP, then redraws so that each locked city's slider and label update.
		CityInfo.AddXP(200);
		mainMenuAnchorGO.BroadcastMessage("MatchCityStatus");
	}
	
	/// <summary>
	/// Builds one button for each level of the current city, labelled "level1" up to levelCount.
	/// Each button sends startGame to this object with its level number.
	/// </summary>
	public void ShowLevelPanel()
	{
		GameObject go;
		GameObject panel = levelPanelGO.transform.Find("Grid").gameObject;
		
		CityInfo.City city = CityInfo.GetCity(Environment.currentEnvironment, Environment.currentCity);
		// The buttons of an earlier opening are removed first, and leave the grid at once.
		foreach (Transform child in panel.transform)
			Destroy(child.gameObject);
		panel.transform.DetachChildren();
		for(int i = 1; i <= city.levelCount;i++)
		{
			go = (GameObject)Instantiate(levelDebugButtonPF,transform.position,transform.rotation);
			go.transform.Find("Label").GetComponent<UILabel>().text = "level" + i;
			// The label's depth is set above the background's, 12 against 11.
			go.transform.Find("Label").GetComponent<UILabel>().depth = 12;
			go.transform.Find("Background").GetComponent<UISprite>().depth = 11;
			go.GetComponent<UIButtonMessageArg>().functionName = "startGame";	
			go.GetComponent<UIButtonMessageArg>().arg = i;	
			go.GetComponent<UIButtonMessageArg>().target = gameObject;
			// The prefab's Button component is removed, so its own OnClick branches do not run as
			// well.
			Destroy(go.GetComponent<Button>());
			go.transform.parent = panel.transform;
			// Scale and position are reset after parenting, and the UIGrid then lays the buttons
			// out.
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
		}
		panel.GetComponent<UIGrid>().repositionNow = true;
		menuref.ToggleOverlay(true);
		
		Go.to(levelPanelGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,0)).setEaseType(EaseType.CircOut));
	}
	
	public void ShowDailyGiftDebug()
	{
		menuref.ShowDailyGift(true);
	}

	public void CancelPopups()
	{
		Go.to(iapPardonGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,1)).setEaseType(EaseType.CircOut));
		Go.to(perfResetConfirmGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,1)).setEaseType(EaseType.CircOut));
		// The level panel is only moved away in debug builds.
		if(Debug.isDebugBuild)
		{
			Go.to(levelPanelGO.GetComponent<UIAnchor>(), 0.2f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,1)).setEaseType(EaseType.CircOut));
		}
	}
}
