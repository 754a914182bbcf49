/*
 * One script serves many kinds of menu and store control, and the `type` field picks which branch
 * of Start, OnClick, MatchUpgradeStatus and MatchCityStatus runs. Start finds the components it
 * needs on this object and, for buy, equip and city types, sets prices and looks. OnClick then
 * passes the press to the Menu or StoreGUI reference that the type uses. The two Match methods
 * read shared state from Purchases and CityInfo, so calling them again after that state changes
 * redraws the control.
 */
using UnityEngine;

public class Button : MonoBehaviour
{
	
	/// <summary>
	/// Every branch in this class tests this value, and MatchUpgradeStatus can switch it from
	/// BuyButton to EquipButton while the game runs.
	/// </summary>
	public Menu.ButtonType type = new Menu.ButtonType();
	/// <summary>
	/// Tabs pass this slot to SwitchTabs and to the ResetSelected broadcast, and screen buttons
	/// pass it to SwitchScreens. A purchased item in the Skins slot becomes an equip button.
	/// </summary>
	public Purchases.SlotType slot = new Purchases.SlotType();
	public Purchases.Upgrades item = new Purchases.Upgrades();
	/// <summary>
	/// For a BuyButton, any value other than None buys this in-app item instead of `item`, and also
	/// chooses the IAP branch of MatchUpgradeStatus.
	/// </summary>
	public Purchases.IAPs iapItem = new Purchases.IAPs();
	public Purchases.Upgrades requirement = new Purchases.Upgrades();
	public Menu.Screens screen = new Menu.Screens();
	/// <summary>
	/// Together with `city`, this names one city for CityInfo lookups and for building the city
	/// sprite names.
	/// </summary>
	public Environment.Type environment = new Environment.Type();
	public int city = 0;
	/// <summary>
	/// A tab with this set clicks itself in Start, so the store opens with that tab selected.
	/// </summary>
	public bool firstTab = false;
	//needs either of those 2 depending on the type of button
	public Menu menuref = null;
	public StoreGUI storeref = null;
	
	
	/// <summary>
	/// Filled in Start from this object. ResetSelected checks it first, so objects with no
	/// UIImageButton ignore the broadcast.
	/// </summary>
	public UIImageButton buttonref = null;
	private BoxCollider colliderref = null;
	/// <summary>
	/// The slider and label are only looked up for CityButton, and that branch of MatchCityStatus
	/// relies on them.
	/// </summary>
	private UISlider sliderref = null;
	private UILabel xplabelref = null;
	/// <summary>
	/// Buy and equip buttons use this for their price label, coin icon and background.
	/// </summary>
	private BuyButton buyButtonref = null;
	
	void Start()
	{
		buttonref = GetComponent<UIImageButton>();
		buyButtonref = GetComponent<BuyButton>();
		colliderref = GetComponent<BoxCollider>();
		if(type == Menu.ButtonType.BuyButton)
		{
			// The price shown here is a first value. MatchUpgradeStatus, called just after,
			// rewrites the label from priceString or price.
			if(Purchases.GetUpgrade(item)!=null)
				buyButtonref.price.text = "" + Purchases.GetUpgrade(item).price;
			else
				buyButtonref.price.text = "PnF!";		
			
			MatchUpgradeStatus();
		}
		if(type == Menu.ButtonType.EquipButton)
		{
			MatchUpgradeStatus();
		}
		if(type == Menu.ButtonType.Tab && firstTab == true)
		{
			OnClick();
		}	
		
		if(type == Menu.ButtonType.CityButton)
		{
			// This child slider and label show XP progress toward a city that is still locked.
			sliderref = GetComponentInChildren<UISlider>();
			xplabelref = GetComponentInChildren<UILabel>();
			MatchCityStatus();
		}
		if(type == Menu.ButtonType.CityPrice)
		{
			MatchCityStatus();
		}
		if(type == Menu.ButtonType.IAPCityButton)
		{
			MatchCityStatus();
		}
	}
	
	/// <summary>
	/// Each `if` tests its own type, so for one button normally only one branch runs. BuyButton is
	/// split in two by whether iapItem is None.
	/// </summary>
	void OnClick()
	{
		if(type == Menu.ButtonType.Tab)
		{
			// BroadcastMessage reaches the parent and all its children. Every sibling tab runs
			// ResetSelected with this slot and draws itself selected or plain.
			transform.parent.gameObject.BroadcastMessage("ResetSelected", slot);
			storeref.SwitchTabs(slot);
		}
		if(type == Menu.ButtonType.EquipButton)
		{
			storeref.SwitchSkin(item);
		}
		if(type == Menu.ButtonType.BuyButton && iapItem == Purchases.IAPs.None)
		{
			// Upgrades bought with in-game money go through BuyAnItem. This button is passed along
			// with the item.
			storeref.BuyAnItem(item, this);
		}
		if(type == Menu.ButtonType.BuyButton && iapItem != Purchases.IAPs.None)
		{
			storeref.BuyAnIap(iapItem, this);
		}
		if(type == Menu.ButtonType.BackButton)
		{
			print("back to " + screen);
			// A back button always leaves the target screen with no slot.
			menuref.SwitchScreens(screen,Purchases.SlotType.None);
		}
		if(type == Menu.ButtonType.ScreenButton)
		{
			menuref.SwitchScreens(screen,slot);
		}
		if(type == Menu.ButtonType.CityButton)
		{
			CityInfo.City selectedCity = CityInfo.GetCity(environment,city);
			// An owned city becomes the current environment and city before the screen changes. A
			// city not yet owned starts the purchase flow instead.
			if(selectedCity.purchased)
			{
				Environment.currentEnvironment = environment;
				Environment.currentCity = city;
				menuref.SwitchScreens(screen,Purchases.SlotType.None);
			}
			else
			{
				menuref.InitiateCityPurchase(this);
			}

		}
		if(type == Menu.ButtonType.CityPrice)
		{
			menuref.InitiateCityPurchase(this);		
		}
		if(type == Menu.ButtonType.IAPCityButton)
		{
			// Opens the store screen on this slot's tab and sets the store's back button to return
			// to the main screen rather than to where it came from.
			menuref.SwitchScreens(screen,Purchases.SlotType.None);
			storeref.SwitchTabs(slot);
			menuref.storeBackButtonGO.GetComponent<Button>().screen = Menu.Screens.Main;
		}
		if(type == Menu.ButtonType.BuyCityButton)
		{

			menuref.BuyCity();
		}
	}
	
	/// <summary>
	/// Runs on every tab that receives the broadcast from OnClick. Only the tab whose slot equals
	/// givenType gets the selected sprite and its Tab point marker.
	/// </summary>
	public void ResetSelected(Purchases.SlotType givenType)
	{
		if(buttonref) {
			if(slot != givenType)
			{
				buttonref.normalSprite = "tab";
				buttonref.hoverSprite = "tab_selected";
				buttonref.GetComponent<Tab>().point.enabled = false;
				// Turning isEnabled off and on again refreshes the button, so the new sprite names
				// show. The same pair appears wherever sprites change below.
				buttonref.isEnabled = false;
				buttonref.isEnabled = true;
			}
			else
			{
				buttonref.normalSprite = "tab_selected";
				buttonref.hoverSprite = "tab_selected";
				buttonref.GetComponent<Tab>().point.enabled = true;
				buttonref.isEnabled = false;
				buttonref.isEnabled = true;
			}
		}
	}
	
	/// <summary>
	/// First writes the parent store item's texts, then styles this button by type. A purchased
	/// skin turns it into an equip button and calls this method again.
	/// </summary>
	public void MatchUpgradeStatus()
	{
		SetUpgradeOrIapTexts();
		
		if(type == Menu.ButtonType.EquipButton)
		{
			// Equipping costs nothing, so the coin icon is hidden in both states.
			buyButtonref.coin.enabled = false;
			// The equipped skin turns orange, labelled "equipped", and its collider is off so it
			// cannot be pressed again. Other owned skins show red "equip" and can be clicked.
			if(Purchases.selectedSkin == item)
			{
				buttonref.normalSprite="btn_orange"; //orange
				buttonref.hoverSprite="btn_orange";
				buttonref.isEnabled = false;
				buttonref.isEnabled = true;
				colliderref.enabled = false;
				buyButtonref.price.text = "equipped";
			}
			else
			{
				buttonref.normalSprite="btn_red";
				buttonref.hoverSprite="btn_red_pressed";
				buttonref.isEnabled = false;
				buttonref.isEnabled = true;
				colliderref.enabled = true;
				buyButtonref.price.text = "equip";
			}
		}
		if(type == Menu.ButtonType.BuyButton)
		{
			if(iapItem == Purchases.IAPs.None)
			{
				Upgrade upgrade = Purchases.GetUpgrade(item);
				// A non-empty priceString is shown in place of the numeric price.
				if(upgrade.priceString != null && upgrade.priceString != "")
				{
					buyButtonref.price.text = upgrade.priceString;
				}
				else
				{
					buyButtonref.price.text = upgrade.price.ToString();
				}
				
				// The button is first reset to clickable, with coin and background visible at full
				// alpha. The checks below then take away what does not apply.
				if(colliderref)
					colliderref.enabled=true;
				
				buyButtonref.coin.active = true;
				buyButtonref.background.active = true;
				buyButtonref.background.GetComponent<UISprite>().alpha = 1f;
				
				
				if(upgrade.purchased)
				{
					if(slot == Purchases.SlotType.Skins)
					{
						// The type changes in place and the method runs again, so the equip branch
						// styles it. Later clicks then call SwitchSkin instead of buying.
						type = Menu.ButtonType.EquipButton;
						MatchUpgradeStatus();
					}
					else
					{
						// Other upgrades that are already bought become an unclickable "max level"
						// label with no background or coin.
						colliderref.enabled=false;
						buyButtonref.background.active = false;
						buyButtonref.coin.active = false;
						buyButtonref.price.text = "max level";
					}
				}
				else if(CityInfo.GetBoughtCityAmount() < upgrade.cityRequirement+1)
				{
					// The upgrade is not bought and too few cities are owned: fewer than
					// cityRequirement+1. For example, with cityRequirement 1 two cities are
					// needed. With only one owned, the button is dimmed to 0.6 alpha, unclickable
					// and labelled "max".
					colliderref.enabled=false;
					buyButtonref.background.GetComponent<UISprite>().alpha = 0.6f;
					buyButtonref.coin.active = false;
					buyButtonref.price.text = "max";
				}
			}
			else
			{
				// IAP buttons only need to be clickable at full alpha, because
				// SetUpgradeOrIapTexts has already written their texts.
				if(colliderref)
					colliderref.enabled=true;
				buyButtonref.background.GetComponent<UISprite>().alpha = 1f;
			}
		}		
	}
	
	private void SetUpgradeOrIapTexts()
	{
		// Texts go to the StoreItem on the parent object. If both iapItem and item are set, the
		// upgrade texts are written last and stay.
		StoreItem storeItem =  transform.parent.GetComponent<StoreItem>();
		if(iapItem != Purchases.IAPs.None)
		{
			IAP iap = Purchases.GetIap(iapItem);
			if(iap.priceString != null && iap.priceString != "")
			{
				storeItem.buyButton.price.text = iap.priceString;
			}
			else
			{
				storeItem.buyButton.price.text = iap.price.ToString();
			}
			storeItem.description.text = iap.description;
			storeItem.name.text = iap.name;
		}
		if(item != Purchases.Upgrades.None)
		{
			Upgrade upgrade = Purchases.GetUpgrade(item);
			if(upgrade.priceString != "")
			{
				storeItem.buyButton.price.text = upgrade.priceString;
			}
			else
			{
				storeItem.buyButton.price.text = upgrade.price.ToString();
			}
			
			storeItem.description.text = upgrade.description;
			storeItem.name.text = upgrade.name;
		}
	}
	
	public void MatchCityStatus()
	{
		
		
		// City sprite names come from the lowercase environment name, the city number and a state
		// suffix. Urban city 2 when owned gives "mainmenu-urban-city2", with
		// "mainmenu-urban-city2-pressed" for hover and press.
		if(type == Menu.ButtonType.CityButton)
		{
			// The XP slider and label start hidden. They come back only for a locked city whose
			// previous city is owned.
			sliderref.gameObject.active=false;
			xplabelref.gameObject.active=false;
			bool clickable = false;
			if(CityInfo.GetCity(environment, city).purchased)
			{
				buttonref.normalSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city;
				buttonref.hoverSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-pressed";
				buttonref.pressedSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-pressed";
				clickable = true;
			}
			else if(CityInfo.IsPurchasable(environment,city))
			{
				buttonref.normalSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-purchasable";
				buttonref.hoverSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-pressed";
				buttonref.pressedSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-pressed";
				clickable = true;
			}
			else{
				buttonref.normalSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-unavailable";
		  		buttonref.hoverSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-unavailable";
				buttonref.pressedSprite="mainmenu-" + environment.ToString().ToLower() +  "-city" + city+"-unavailable";
				clickable = false;
				// GetPreviousCity is checked for null before its purchased flag is read.
				if(CityInfo.GetPreviousCity(environment,city) != null && CityInfo.GetPreviousCity(environment,city).purchased)
				{
					sliderref.gameObject.active=true;
					xplabelref.gameObject.active=true;
				}
				
				if(CityInfo.GetPreviousCity(environment,city) != null)
				{
					// Progress is measured from the previous city's requirement. If that is 100,
					// this city needs 300 and xp is 150, the slider gets 50/200 = 0.25 and the
					// label reads "50/200".
					sliderref.sliderValue = (1.0f/(CityInfo.GetCity(environment,city).xpRequirement - CityInfo.GetPreviousCity(environment,city).xpRequirement)) * (CityInfo.xp - CityInfo.GetPreviousCity(environment,city).xpRequirement);
					xplabelref.text = "" + (CityInfo.xp - CityInfo.GetPreviousCity(environment,city).xpRequirement) + "/" + (CityInfo.GetCity(environment,city).xpRequirement - CityInfo.GetPreviousCity(environment,city).xpRequirement);
				}
			}
			buttonref.isEnabled = false;
			buttonref.isEnabled = true;
			// The collider follows the state chosen above, so a city shown as unavailable takes no
			// presses.
			colliderref.enabled = clickable; //refresh collider enable
		}
		else
		{
			if(type == Menu.ButtonType.CityPrice)
			{
				// The price panel shows the cost, and can be clicked, only for a city that is not
				// owned but can be bought. Otherwise the panel and collider are turned off.
				if(!CityInfo.GetCity(environment, city).purchased && CityInfo.IsPurchasable(environment,city))
				{
					transform.Find("Label").GetComponent<UILabel>().text = "" + CityInfo.GetCity(environment, city).cost;
					buttonref.GetComponent<UIPanel>().enabled = true;
					colliderref.enabled = true;
				}
				else
				{
					buttonref.GetComponent<UIPanel>().enabled = false;	
					colliderref.enabled = false;
				}
			}
			if(type == Menu.ButtonType.IAPCityButton)
			{

				// This button appears only when such a city costs more money than the player has,
				// so it can send them to the store.
				if(!CityInfo.GetCity(environment, city).purchased && CityInfo.IsPurchasable(environment,city) && (Purchases.GetMoney() < CityInfo.GetCity(environment,city).cost))
				{
					buttonref.GetComponent<UIPanel>().enabled = true;
					colliderref.enabled = true;
				}
				else
				{
					buttonref.GetComponent<UIPanel>().enabled = false;	
					colliderref.enabled = false;
				}
			}
		}
	}
	

}
