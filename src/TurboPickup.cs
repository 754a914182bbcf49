/*
 * Activating calls TurboAll(10) on the collecting truck, plays a sound, then runs base activation.
 */
using UnityEngine;

public class TurboPickup : HoldablePickup {
	
	public TurboPickup(Tile tile) : base(tile, "turbo") {
	
	}
	
	public override void Activate()
	{
		mTruck.TurboAll(10);
		ICDSoundPlayer.PlaySound("pickup_turbo");
		base.Activate();
	}
}
