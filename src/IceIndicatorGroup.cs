/*
 * Shows a row of small ice icons, up to a fixed capacity, in the colour of one ice type. The
 * constructor builds every icon up front and hides them all. SetActiveIceIndicators then shows the
 * first amount icons, animating only newly shown ones, and swaps the artwork when the type
 * changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IceIndicatorGroup : FContainer
{
	private List<FSprite> mIceIndicators;
	private int mCapacity;
	private int mVisibleIceIndicatorsAmount;
	private Ice.Type mOldIceIndicatorIceType;
	
	private TweenConfig mIceIndicatorAppearTweenConfig;
	
	public IceIndicatorGroup (Ice.Type iceType, int capacity)
	{
		mCapacity = capacity;
		
		mIceIndicators = new List<FSprite>();
		
		mIceIndicatorAppearTweenConfig = new TweenConfig().
			floatProp("scale",3).
			setEaseType(EaseType.ElasticOut);
		
		for(int i = 0; i < mCapacity; i++) {
			FSprite iceIndicator = new FSprite("gui/small_ice_icon_" + iceType.colorString());
			// Icon i sits (0.5 - 0.2i) tile sizes from the origin, so x is 64, 38.4 and 12.8 for
			// the first three.
			iceIndicator.SetPosition(new Vector2(0.5f + i * -0.2f, 0.5f) * Tile.TILE_SIZE);
			AddChild(iceIndicator);
			iceIndicator.scale = 3;
			mIceIndicators.Add(iceIndicator);
			iceIndicator.sortZ = 2;
		}
		
		SetActiveIceIndicators(iceType, 0);
	}
	
	/// <summary>
	/// Amount must lie between 0 and the capacity, since it indexes mIceIndicators directly.
	/// </summary>
	public void SetActiveIceIndicators(Ice.Type iceType, int amount) {
		int i;
		for(i = 0; i < amount; i++) {
			mIceIndicators[i].isVisible = true;
			// Only indices at or past the previous count are newly shown; they restart at scale 0
			// and spring back to 3, while icons already visible keep their scale.
			if (i >= mVisibleIceIndicatorsAmount) {
				mIceIndicators[i].scale = 0;
				Go.to(mIceIndicators[i], .5f, mIceIndicatorAppearTweenConfig);
				mIceIndicators[i].isVisible = true;
			}
		}
		for(; i < mCapacity; i++) {
			mIceIndicators[i].isVisible = false;
		}
		
		if (mOldIceIndicatorIceType != iceType) {
			for(i = 0; i < mIceIndicators.Count; i++) {
				mIceIndicators[i].SetElementByName("gui/small_ice_icon_" + iceType.colorString());
			}
			mOldIceIndicatorIceType = iceType;
		}
		
		mVisibleIceIndicatorsAmount = amount;
	}
}
