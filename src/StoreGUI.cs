/*
 * Builds the store UI in Start. It creates one card per upgrade that is purchasable or kept, and
 * each card goes into the grid for its slot type; when IAP is enabled it also adds a notice card
 * and one card per IAP. It then sizes the clip range, the grids and the tabs from the screen width
 * in UI units. The grids sit side by side, one screen width apart, and SwitchTabs springs the
 * scroll panel to the chosen grid. ReadyStore lays out the cards once and refreshes the buy
 * buttons. BuyAnItem, ItemBought, BuyAnIap and IapBought handle purchases and then refresh the
 * button states.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreGUI : MonoBehaviour {

	public GameObject storeScrollpanelGO;
	public BoxCollider storeScrollanchorB;
	public GameObject storeTabsGO;
	public GameObject storeGridGO;
	public GameObject storeTabsContainerGO;

	public GameObject truckGridGO;
	public GameObject specialsGridGO;	
	public GameObject depotGridGO;
	public GameObject skinsGridGO;
	public GameObject iapGridGO;
	public GameObject SocialGridGO;

	public GameObject iapGridExcuseGO;
	public GameObject iapNoticeGO;

	public GameObject storeItemPF;
	public GameObject iapItemPF;

	public GameObject getMoreMoneyAnchorGO;

	public ExtendableDraggablePanel dp;
	public ShopCenterOnChild shopCenter;
	public Menu menuref;

	public float screenWidth;

	public List<Button> buyButtons;
	public List<Button> iapButtons;

	/// <summary>
	/// Filled in Start. FixGridBounds ignores any slot type without an entry.
	/// </summary>
	private Dictionary<Purchases.SlotType, UIGrid> grids = new Dictionary<Purchases.SlotType, UIGrid>();
	/// <summary>
	/// Zero-based, equal to the slot value minus one; SwitchTabs sets it and ReportSwipe reads it.
	/// </summary>
	private int mCurrentTabIndex;
	/// <summary>
	/// Makes the tag-based layout in setStoreItemWidths run only once.
	/// </summary>
	private bool mStoreItemWidthsSet;

	public IAPStore store;

	// Use this for initialization
	void Start () {
		buyButtons = new List<Button>();
		iapButtons = new List<Button>();

		grids.Add(Purchases.SlotType.Truck, truckGridGO.GetComponent<UIGrid>());
		grids.Add(Purchases.SlotType.Special, specialsGridGO.GetComponent<UIGrid>());
		grids.Add(Purchases.SlotType.Depot, depotGridGO.GetComponent<UIGrid>());
		grids.Add(Purchases.SlotType.Skins, skinsGridGO.GetComponent<UIGrid>());
		grids.Add(Purchases.SlotType.IAP, iapGridGO.GetComponent<UIGrid>());

		foreach (Upgrade upgradeitem in Purchases.GetUpgradeArray())
		{
			if (upgradeitem != null) 
			{
				// Kept items are ones already bought at the end of their chain, so they stay
				// listed after they stop being purchasable.
				if (upgradeitem.purchasable() || upgradeitem.keep) 
				{
					GameObject tempGO = Instantiate(storeItemPF, transform.position, transform.rotation) as GameObject;
					tempGO.name = (int)upgradeitem.type + upgradeitem.name;
					StoreItem si = tempGO.GetComponent<StoreItem>();
					si.name.text = upgradeitem.name;
					si.description.text = upgradeitem.description;
					si.button.menuref = menuref;
					si.button.storeref = this;
					si.button.item = upgradeitem.type;
					si.button.slot = upgradeitem.slot;
					si.button.requirement = upgradeitem.requirement;
					si.sprite.spriteName = upgradeitem.spriteName;
					si.sprite.MakePixelPerfect();
					// Removing the prefab's own panel makes the card's widgets belong to the
					// enclosing scroll panel, so they are clipped with it.
					Destroy(tempGO.GetComponent<UIPanel>());
		
					// A card whose slot matches none of these four stays at the scene root.
					if (upgradeitem.slot == Purchases.SlotType.Truck)
						tempGO.transform.parent = truckGridGO.transform;		
					if (upgradeitem.slot == Purchases.SlotType.Depot)
						tempGO.transform.parent = depotGridGO.transform;
					if (upgradeitem.slot == Purchases.SlotType.Skins)
						tempGO.transform.parent = skinsGridGO.transform;
					if (upgradeitem.slot == Purchases.SlotType.Special)
						tempGO.transform.parent = specialsGridGO.transform;
					
					// Setting the parent keeps the world scale, which changes localScale, so it is
					// reset to one here.
					tempGO.transform.localScale = Vector3.one;

					// Skin cards get a taller background (y scale 255) moved up 17.5 to make room
					// for the road sprite; other cards hide the road.
					if (upgradeitem.slot == Purchases.SlotType.Skins)
					{
						Vector3 newScale = si.background.transform.localScale;
						newScale.y = 255;
						si.background.transform.localScale = newScale;
						
						Vector3 newPos = si.background.transform.localPosition;
						newPos.y = 17.5f;
						si.background.transform.localPosition = newPos;
					}
					else
					{
						si.road.enabled = false;
					}
					
					buyButtons.Add(si.button);
				}
			}
		}

		if (menuref.enableIAP) 
		{
			iapGridExcuseGO.active = false;

			// The notice reuses the IAP prefab with every part disabled except the ad-removal
			// notice, and it is not added to iapButtons.
			GameObject noticeGO = Instantiate(iapItemPF, transform.position, transform.rotation) as GameObject;
			noticeGO.name = "00notice";
			StoreItem notice = noticeGO.GetComponent<StoreItem>();
			notice.name.enabled = false;
			notice.description.enabled = false;
			notice.sprite.enabled = false;
			notice.popular.enabled = false;
			notice.buyButton.gameObject.SetActive(false);
			notice.button.enabled = false;
			notice.bonusSprite.enabled = false;
			notice.bonusLabel.enabled = false;
			notice.adRemovalNotice.enabled = true;
			Destroy(noticeGO.GetComponent<UIPanel>());
			noticeGO.transform.parent = iapGridGO.transform;
			noticeGO.transform.localScale = Vector3.one;

			foreach (IAP iapitem in Purchases.GetIapArray())
			{
				if (iapitem != null) 
				{	
					GameObject tempGO = Instantiate(iapItemPF, transform.position, transform.rotation) as GameObject;
					StoreItem si = tempGO.GetComponent<StoreItem>();
					tempGO.name = (int)iapitem.type + iapitem.name;
					si.description.text = iapitem.description;
					si.button.menuref = menuref;
					si.button.storeref = this;
					si.button.iapItem = iapitem.type;
					si.sprite.spriteName = iapitem.texture;
					si.sprite.MakePixelPerfect();
		
					if(!iapitem.popular)
						si.popular.enabled=false;
					
					// For example, a bonus of "500" gives "500 coins free!"; an empty bonus hides
					// both the label and its sprite.
					si.bonusLabel.text = iapitem.bonus + " coins free!";
					if(iapitem.bonus == string.Empty)
					{
						si.bonusLabel.enabled = false;
						si.bonusSprite.enabled = false;
					}
					
					Destroy(tempGO.GetComponent<UIPanel>());
								
					// Only IAP-slot items are parented into the IAP grid.
					if (iapitem.slot == Purchases.SlotType.IAP)
						tempGO.transform.parent = iapGridGO.transform;

					tempGO.transform.localScale = Vector3.one;
					iapButtons.Add(si.button);
				}
			}
		}

		UIRoot root = NGUITools.FindInParents<UIRoot>(this.gameObject);
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		// Converts the pixel width to UI units: a 1136x640 camera with activeHeight 768 gives 1136
		// * 768 / 640 = 1363.2.
		float sWidth = cam.pixelRect.width * (root.activeHeight / cam.pixelRect.height);
			
		screenWidth = sWidth;

		Vector4 clipTemp = storeScrollpanelGO.GetComponent<UIPanel>().clipRange;
		// The clip is 40 narrower than the screen, for example 1323.2.
		clipTemp.z = sWidth - 40;
		storeScrollpanelGO.GetComponent<UIPanel>().clipRange = clipTemp;
		
		foreach (Transform t in storeGridGO.transform) 
		{
			// Every child of storeGridGO must carry StoreGrid and UIGrid; slot 1 sits at x 0 and
			// slot 2 at one screen width.
			t.localPosition = new Vector3(((int)t.GetComponent<StoreGrid>().slot - 1) * sWidth, 0, -4); 
			t.GetComponent<UIGrid>().repositionNow = true;
		}
		
	
		/*
		 * Repositioning segment; all tabs insert from a set point, and the corresponding grids align
		 * with a discreet difference of the screenwidth
		 */
		int numOfTabs = storeTabsGO.transform.childCount;
		int tabIndex = 0;
		Vector3 newPos_1; 
		
		foreach (Transform t in storeTabsGO.transform) 
		{
			Tab tabScript = t.GetComponent<Tab>();
			// The position comes from the tab Button's slot value, not from the child order.
			tabIndex = (int)t.GetComponent<Button>().slot;
			
			newPos_1 = tabScript.background.transform.localScale;
			// Tab width is the screen width minus a margin of 20 and gaps of 10, split evenly: two
			// tabs at 1363.2 give (1363.2 - 20 - 10) / 2 = 666.6.
			newPos_1.x = (screenWidth - 20 - (10 * (numOfTabs-1))) / numOfTabs;
			newPos_1.z = 2; 
			// The collider reuses the scaled size with depth 2. Its centre, the sprite and the
			// point are placed at half the width, which treats the tab origin as a corner.
			t.GetComponent<BoxCollider>().size = newPos_1; 
			t.GetComponent<BoxCollider>().center = new Vector3(newPos_1.x / 2, newPos_1.y / 2, -1); 
			
			tabScript.sprite.transform.localPosition = new Vector3(newPos_1.x/2, newPos_1.y/2, -1);
			tabScript.background.transform.localScale = newPos_1;
			tabScript.point.transform.localPosition = new Vector3(newPos_1.x / 2, 0, -1);
			
			tabScript.point.enabled = false;
	
			newPos_1 = t.localPosition;
			// For width 666.6 and scale 1, slot 1 lands at 0.5 and slot 2 at 0.5 + 676.6 = 677.1.
			newPos_1.x = (t.localScale.x/2) + ((tabIndex-1)*(10 + tabScript.background.transform.localScale.x));
			t.localPosition = newPos_1; 
		}
	}

	/// <summary>
	/// Every call stamps the current environment on each buy button before refreshing its status.
	/// </summary>
	public void ReadyStore()
	{
		if (!mStoreItemWidthsSet)
			setStoreItemWidths();
	
		foreach (Button button in buyButtons)
		{
			button.environment = Environment.currentEnvironment;
			button.MatchUpgradeStatus();
		}
	}
	private void setStoreItemWidths()
	{
	    mStoreItemWidthsSet = true;
	
		// Depends on the card prefabs being tagged StoreButton or IAPButton; offsets are measured
		// from the background's centre using its width.
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("StoreButton"))
		{
			if(!go) continue;
			StoreItem storeItem = go.GetComponent<StoreItem>();
			float storeWidth = storeItem.background.transform.localScale.x;
			
			if (storeItem.buyButton.GetComponent<Button>().slot == Purchases.SlotType.Skins)
			{
				storeItem.sprite.transform.localPosition = new Vector3(-storeWidth/2 + 230, 82, -4);
				storeItem.road.transform.localPosition = new Vector3(-storeWidth/2 + 17, -28, -2);
			}
			else
			{
				storeItem.sprite.transform.localPosition = new Vector3(-storeWidth/2 + 210, 60, -4);
			}
			
			
			storeItem.button.transform.localPosition = new Vector3(storeWidth/2 - 162, 71,-4);
		
			storeItem.name.transform.localPosition = new Vector3(-storeWidth/2 + 30, 124, -5);
			// A background 600 wide gives a name width of 270.
			storeItem.name.lineWidth			   = (int)(storeWidth-330);
		
			storeItem.description.transform.localPosition = new Vector3(storeWidth/2 - 295, 0, -5);
		    storeItem.description.lineWidth				  = 270;
		
		}
		
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("IAPButton"))
		{
				if(!go) continue;
				StoreItem storeItem = go.GetComponent<StoreItem>();
				float storeWidth = storeItem.background.transform.localScale.x;
				float storeHeight = storeItem.background.transform.localScale.y;
				
				storeItem.sprite.transform.localPosition 	  = new Vector3(-storeWidth/2 + 55, -65, 0);
				storeItem.button.transform.localPosition 	  = new Vector3(storeWidth/2 - 162, storeHeight/2 - 35, -10);
			
				storeItem.name.transform.localPosition 		  = new Vector3(-storeWidth/2 + 30, storeHeight/2 - 17, -5);
				storeItem.name.MakePixelPerfect();
				// This works out to the background width minus 312, for example 288 for a width of
				// 600.
				storeItem.name.lineWidth 					  = (int)(storeItem.button.transform.localPosition.x - storeItem.name.transform.localPosition.x - 120);
			
				storeItem.description.transform.localPosition = new Vector3(storeWidth/2 - 274, storeHeight/2 - 100, -5);
				storeItem.description.MakePixelPerfect();
		    	storeItem.description.lineWidth				  = 245;
		    		    	
		    	storeItem.popular.transform.localPosition 	  = new Vector3(-storeWidth/2 + 85, 32, -10);
		    
		    	storeItem.bonusSprite.transform.localPosition = new Vector3(-storeWidth/2 + 17, -14, -10);
		    	
		    	storeItem.bonusLabel.transform.localPosition  = new Vector3(-storeWidth/2 + 31, -40, -10);
		}
		
		// After the layout, the anchor collider matches the panel bounds, with its centre
		// expressed relative to the anchor's own position.
		Bounds tempBounds = storeScrollpanelGO.GetComponent<ExtendableDraggablePanel>().bounds;
		storeScrollanchorB.size = new Vector3(tempBounds.size.x, tempBounds.size.y, 0);
		storeScrollanchorB.center = new Vector3(tempBounds.center.x - storeScrollanchorB.transform.localPosition.x, tempBounds.center.y - storeScrollanchorB.transform.localPosition.y, 0);
	}
	
	public void SwitchTabs(Purchases.SlotType givenSlot)
	{
		// Converts the slot value to the zero-based tab index; FixGridBounds runs first so the
		// panel targets the new grid before the offset is read.
		int givenTab = (int)givenSlot - 1;
		mCurrentTabIndex = givenTab;
		FixGridBounds(givenSlot);
		
		Vector3 offset = dp.GetBoundConstraintOffset();
		// When the panel is outside its constraints, it springs on both axes to x = -index *
		// screenWidth and a fixed y; otherwise the constraint offset is passed with only x
		// enabled.
		if (offset.magnitude > 0.001f)
		{
			offset.x = givenTab * -screenWidth;
			offset.y = -772.29f;
				ExtendableSpringPanel.Begin(storeScrollpanelGO, offset, 30.0f , new Vector3(1,1,0)).onFinished = shopCenter.EnableTabCheck;
				
		}
		else
		{
			ExtendableSpringPanel.Begin(storeScrollpanelGO, offset, 30.0f ,new Vector3(1,0,0)).onFinished = shopCenter.EnableTabCheck;
		}
		// Tab checking stays off during the spring; onFinished turns it back on.
		shopCenter.DisableTabCheck();
	}
	
	public void FixGridBounds(Purchases.SlotType givenSlot)
	{
		if (grids.ContainsKey(givenSlot))
		{
			Vector4 clipRange = storeScrollpanelGO.GetComponent<UIPanel>().clipRange;
			float containerHeight = clipRange.w;
			UIGrid grid = grids[givenSlot];
			// Counts the StoreItem components found under the grid; that count times the cell
			// height is the content height.
			int childCount = grid.GetComponentsInChildren<StoreItem>().Length;
			float itemHeight = grid.cellHeight;
			float gridHeight = childCount * itemHeight;

			// For example, 5 items with cells of 150 give 750; against a clip height of 900 the
			// height becomes 900, so the centre y is -450 + 163 = -287 and the collider grows
			// downward.
			float newHeight = Mathf.Max(gridHeight, containerHeight);
			
			storeScrollanchorB.center = new Vector3(storeScrollanchorB.center.x, -newHeight / 2 + 163, 0);
			storeScrollanchorB.size = new Vector3(storeScrollanchorB.size.x, newHeight, 0);
			dp.boundsTarget = grid.transform;
		}
	}
	
	public void DepotTabButton()
	{
		// What ResetSelected does is left to each tab that receives the broadcast.
		storeTabsContainerGO.BroadcastMessage("ResetSelected", Purchases.SlotType.Depot);
	}
	
	public void TruckTabButton()
	{
		storeTabsContainerGO.BroadcastMessage("ResetSelected", Purchases.SlotType.Truck);
	}

	public void SwitchSkin(Purchases.Upgrades givenItem)
	{
		Purchases.selectedSkin = givenItem;
		Purchases.setSkinIndex(givenItem);
		// Refreshes every skin card so they all show the newly selected skin.
		skinsGridGO.transform.BroadcastMessage("MatchUpgradeStatus");
	}
	
	/// <summary>
	/// Only the first two tabs respond: a negative swipe on index 0 goes to Depot and a positive
	/// swipe on index 1 goes to Truck.
	/// </summary>
	public void ReportSwipe(float direction)
	{
		if(direction < 0 && mCurrentTabIndex +1 == 1)
		{
			SwitchTabs(Purchases.SlotType.Depot);
			storeTabsContainerGO.BroadcastMessage("ResetSelected", Purchases.SlotType.Depot);
		}
		else if(direction > 0 && mCurrentTabIndex +1 == 2)
		{
			SwitchTabs(Purchases.SlotType.Truck);
			storeTabsContainerGO.BroadcastMessage("ResetSelected", Purchases.SlotType.Truck);
		}
	}
	
	/// <summary>
	/// An unknown upgrade is ignored. Store products go to the IAP store without charging.
	/// Otherwise the price is charged if the money is enough, and if it isn't, the get-more-money
	/// panel slides in.
	/// </summary>
	public void BuyAnItem(Purchases.Upgrades givenItem, Button givenButton)
	{
		if (Purchases.GetUpgrade(givenItem) != null)
		{
			if(store.IsProduct(givenItem))
			{
				store.BuyProduct(givenItem);
				return;
			}
			if (Purchases.GetMoney() >= Purchases.GetUpgrade(givenItem).price)
			{
				Piwik.LogWindow("menu/shop/buy/" + givenItem, new Piwik.CustomVariable[0]);
				GA.API.Design.NewEvent("Menu:Shop:Buy:" + givenItem);
				
				menuref.AddMoney(-Purchases.GetUpgrade(givenItem).price);
				Purchases.GetUpgrade(givenItem).Apply();
				Debug.Log("followup: " + Purchases.GetUpgrade(givenItem).followUp);
				// An upgrade with no follow-up is marked keep so it stays listed. An upgrade with
				// a follow-up has its card rewritten in place for the next item, but only if that
				// item is purchasable.
				if(Purchases.GetUpgrade(givenItem).followUp == Purchases.Upgrades.None)
				{
					Purchases.GetUpgrade(givenItem).keep = true;
				}
				else
				{
					Upgrade newUpgrade = Purchases.GetUpgrade(Purchases.GetUpgrade(givenItem).followUp);
					
					if(newUpgrade.purchasable()) 
					{
						Debug.Log("updating sprite");
						StoreItem si = givenButton.transform.parent.GetComponent<StoreItem>();
						si.name.text = newUpgrade.name;
						si.description.text = newUpgrade.description;
						givenButton.menuref = menuref;
						givenButton.item = newUpgrade.type;
						givenButton.requirement = newUpgrade.requirement;
						si.sprite.spriteName = newUpgrade.spriteName;
						Destroy(givenButton.gameObject.transform.parent.GetComponent<UIPanel>());
					}
				}
				givenButton.MatchUpgradeStatus();
				
				// All buy buttons are refreshed, because the remaining money and requirements may
				// have changed for the other cards.
				foreach (Button buyB in buyButtons)
				{
					buyB.MatchUpgradeStatus();
				}
	
				// The logged price is read after Apply.
				Debug.Log("You Purchased a(n): " + givenItem + " for " + Purchases.GetUpgrade(givenItem).price + "!");
			}
			else
			{
				Debug.Log("Require more minerals!");
				menuref.ToggleOverlayGame(true);
				Go.to(
					getMoreMoneyAnchorGO.GetComponent<UIAnchor>(),
					0.2f, 
					new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,0), false).setEaseType(EaseType.CircOut) 
				);
			}
		}
	}
	
	/// <summary>
	/// Unlike BuyAnItem, this charges nothing and ignores follow-ups; it applies the item, keeps
	/// it, and refreshes only the matching buttons.
	/// </summary>
	public void ItemBought(Purchases.Upgrades givenItem)
	{
		Debug.Log("ItemBought! Item " + givenItem);
		Purchases.GetUpgrade(givenItem).Apply();
		Purchases.GetUpgrade(givenItem).keep=true;
		
		foreach (Button button in buyButtons)
		{	
			if (button.item == givenItem)
				button.MatchUpgradeStatus();
		}
	}
	
	//IAP STUFF
	public void BuyAnIap(Purchases.IAPs givenIap, Button givenButton)
	{
		store.BuyProduct(givenIap); 
	}
	
	/// <summary>
	/// An unknown IAP is ignored. Otherwise the purchase notice is filled in and slid into view
	/// over 0.2 seconds, then the matching IAP buttons and all buy buttons are refreshed.
	/// </summary>
	public void IapBought(Purchases.IAPs givenIap)
	{
		if (Purchases.GetIap(givenIap) != null)
		{
			iapNoticeGO.GetComponent<IAPNotice>().Init(menuref, Purchases.GetIap(givenIap));

			menuref.ToggleOverlayGame(true);
			
			Go.to(
					iapNoticeGO.GetComponent<UIAnchor>(), 
					0.2f, 
					new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,0), false).setEaseType(EaseType.CircOut)
				);
			
			foreach (Button button in iapButtons)
			{	
				if (button.iapItem == givenIap)
					button.MatchUpgradeStatus();
			}
			
			foreach (Button button in buyButtons)
			{	
				button.MatchUpgradeStatus();
			}
	
			Debug.Log("You Purchased a(n): " + givenIap + " for " + Purchases.GetIap(givenIap).price + " euros!");
		}
	}
}
