/*
 * Marks a store grid with its slot type, which StoreGUI uses to place it horizontally.
 */
using UnityEngine;

public class StoreGrid : MonoBehaviour {

	public Purchases.SlotType slot;
}
