using UnityEngine;

/// <summary>
/// While checking, the selected tab follows the grid in view: the store grid nearest the centre of
/// the scroll panel's clip area. StoreGUI turns the check off while a tab switch springs the panel.
/// </summary>
public class ShopCenterOnChild : MonoBehaviour {

	public StoreGUI storeGUI;

	private bool mTabCheck;
	private Purchases.SlotType mSlot;

	public void EnableTabCheck()
	{
		mTabCheck = true;
	}

	public void DisableTabCheck()
	{
		mTabCheck = false;
	}

	void Update()
	{
		if (!mTabCheck)
			return;

		// The grid holder sits in the scroll panel, so its grids and the clip share one space.
		float centre = storeGUI.storeScrollpanelGO.GetComponent<UIPanel>().clipRange.x - storeGUI.storeGridGO.transform.localPosition.x;
		Purchases.SlotType slot = mSlot;
		float nearest = float.MaxValue;
		foreach (Transform t in storeGUI.storeGridGO.transform)
		{
			float distance = Mathf.Abs(t.localPosition.x - centre);
			if (distance < nearest)
			{
				nearest = distance;
				slot = t.GetComponent<StoreGrid>().slot;
			}
		}

		if (slot != mSlot)
		{
			mSlot = slot;
			storeGUI.storeTabsContainerGO.BroadcastMessage("ResetSelected", slot);
		}
	}
}
