/*
 * Holdable pickup that, when activated, calls FillAll on its truck and plays a fill sound.
 */
using System.Xml.XPath;
using SimpleJSON;
using UnityEngine;

public class FillPickup: HoldablePickup
{
	public FillPickup(Tile tile) : base(tile, "fill")
	{
		
	}
	public override void Activate()
	{
		mTruck.FillAll();
		ICDSoundPlayer.PlaySound("pickup_fillup");
		base.Activate();
	}
}
