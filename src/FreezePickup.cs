/*
 * Holdable pickup that, when activated, freezes the town's ice heap for Pickup.freezeTime, but
 * only while the heap still has energy.
 */
using System.Xml.XPath;
using SimpleJSON;

public class FreezePickup: HoldablePickup
{
	public FreezePickup(Tile tile) : base(tile, "freeze")
	{
		
	}

	public override void Activate()
	{
		if (mTile.town.iceHeap.energy > 0)
		{
			mTile.town.iceHeap.Freeze(Pickup.freezeTime);
			ICDSoundPlayer.PlaySound("pickup_freeze");
		}

		base.Activate();
	}
}
