/*
 * Base for pickups the player can carry. The map sprite pulses, and when a truck drives over it,
 * the pickup moves into the first free NGUI holder slot and leaves the map, to be activated later
 * from that slot. If the town switches to collection first, it unhooks from the tile and leaves
 * the map instead.
 */
using System;
using System.Xml.XPath;
using SimpleJSON;
using UnityEngine;

public class HoldablePickup: Pickup
{
	protected TweenConfig mTweenConfig;
	private FSprite mSprite;
	public string spriteName;

	public HoldablePickup(Tile tile, string sprite) : base(tile)
	{
		// Scales to 1.3 and back with elastic easing, ping-ponging for six iterations of 0.4
		// seconds.
		mTweenConfig = new TweenConfig().floatProp("scaleX", 1.3f, false).floatProp("scaleY", 1.3f, false)
			.setEaseType(EaseType.ElasticOut).setIterations(6);
		mTweenConfig.loopType = LoopType.PingPong;
		Go.to(this, 0.4f, mTweenConfig);

		spriteName = sprite;
		mSprite = new FSprite("pickup/" + spriteName);
		AddChild(mSprite);

		if (mTile.truck != null)
		{
			DrivenOver(mTile.truck);
		}

		tile.town.switchToCollect += SwitchToCollect;
	}

	private void SwitchToCollect()
	{
		mTile.truckDrivesOver -= DrivenOver;

		if (container != null)
		{
			container.RemoveChild(this);
		}
	}

	public override void DrivenOver(Truck t)
	{
		if (mTile.town.world.main.gameIC.pickupHolder.AddPickup(this, container.LocalToScreen(GetPosition())))
		{
			PickedUp(t);
			mTile.town.switchToCollect -= SwitchToCollect;
			container.RemoveChild(this);
		}
	}

	public bool Contains(FTouch touch)
	{
		if (mSprite.localRect.Contains(mSprite.GlobalToLocal(touch.position)))
		{
			return true;
		}
		return false;
	}
}
