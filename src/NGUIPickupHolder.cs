/*
 * UI holder that maps held pickups to slots by index. Start sizes the pickup array to
 * PickupHolder.numSlots and hides any surplus slots.
 */
using System.Xml.XPath;
using SimpleJSON;
using UnityEngine;

public class NGUIPickupHolder: MonoBehaviour
{
	public NGUIPickupSlot[] slots;

	private HoldablePickup[] pickups;
	private Camera mCamera;

	void Awake()
	{
		mCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	void Start () 
	{
		pickups = new HoldablePickup[PickupHolder.numSlots];

		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].SetHolder(this, i);
			if (i >= PickupHolder.numSlots)
			{
				slots[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Takes the first free index and animates that slot in from the pickup's screen position.
	/// Returns false when all slots are full, which leaves the pickup on the map.
	/// </summary>
	public bool AddPickup(HoldablePickup p, Vector2 screenPos)
	{
		for (int i = 0; i < pickups.Length; i++)
		{
			if (pickups[i] == null)
			{
				pickups[i] = p;
				Vector3 pos = mCamera.ScreenToWorldPoint(screenPos);
				slots[i].SetPickup(p, pos);
				return true;
			}
		}
		return false;
	}

	public void RemovePickup(int index)
	{
		pickups[index] = null;
	}
}
