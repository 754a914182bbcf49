/*
 * A fixed row of slots for storing pickups. AddPickup places a pickup in the first empty slot,
 * centred on that slot, and returns false when every slot is full. A touch that ends on a held
 * pickup empties its slot and activates it.
 */
using System;
using UnityEngine;

public class PickupHolder : FContainer, FCapturedTouchableInterface, FSingleTouchableInterface {
	
	private const float SIZE = 160;
	private const float PADDINGX = 20;
	private const float PADDINGY = 10;
	
	public static int numSlots = 3;
	private FSprite[] backgrounds;
	private HoldablePickup[] pickups;
	
	public PickupHolder(Town town) {
		backgrounds = new FSprite[numSlots];
		pickups = new HoldablePickup[numSlots];
		
		for (int i = 0; i < numSlots; i++) {
			FSprite background = new FSprite("pickup/slot");
			background.scale = 1.5f;
			// Slots are 160 apart after a 20 margin: x = 20, 180 and 340 for three slots.
			background.x = SIZE * i + PADDINGX;
			background.y = PADDINGY;
			background.anchorX = 0;
			background.anchorY = 0;
			
			backgrounds[i] = background;
			AddChild(background);
		}
		
		Futile.touchManager.AddSingleTouchTarget(this);
	}
	
	public bool AddPickup(HoldablePickup p) {
		for (int i=0; i < pickups.Length; i++) {
			if (pickups[i] == null) {
				AddChild(p);
				// Backgrounds are anchored at their corner, so the scaled local-rect centre gives
				// the middle of the slot.
				p.SetPosition(backgrounds[i].GetPosition() + backgrounds[i].localRect.center*backgrounds[i].scale);
				// Stops any running tween on the pickup so it can't override the slot position or
				// the 1.5 scale.
				Go.killAllTweensWithTarget(p);
				p.scale = 1.5f;
				pickups[i] = p;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The touch is claimed only if it starts on a held pickup, so HandleSingleTouchEnded is
	/// reached only for those touches.
	/// </summary>
	public bool HandleSingleTouchBegan(FTouch touch)
	{
		for (int i=0; i < pickups.Length; i++) {
			if (pickups[i]!=null && pickups[i].Contains(touch)) {
				return true;
			}
		}
		
		return false;
	}
	
	public void HandleSingleTouchMoved(FTouch touch)
	{
		return;
	}
	
	public void HandleSingleTouchCanceled(FTouch touch)
	{
		return;
	}
	
	public void HandleSingleTouchEnded(FTouch touch)
	{
		for (int i=0; i < pickups.Length; i++) {
			if (pickups[i]!=null && pickups[i].Contains(touch)) {
				HoldablePickup p = pickups[i];
				pickups[i] = null;
				RemoveChild(p);
				p.Activate();
			}
		}
	}
}
