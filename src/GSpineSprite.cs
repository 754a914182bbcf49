using System.Collections.Generic;
using Spine;
using UnityEngine;

/// <summary>
/// A Spine skeleton in the Futile scene: one GSpineSlot child per slot. Skins and animations are
/// the ones the loaded skeleton holds.
/// </summary>
public class GSpineSprite : FContainer
{
	private Skeleton mSkeleton;
	private List<GSpineSlot> mSlots = new List<GSpineSlot>();
	private Color mColor = Futile.white;
	private Spine.Animation mAnimation;
	private bool mLoop;
	private float mTime;

	public GSpineSprite(string skeletonName)
	{
		mSkeleton = new Skeleton(GSpineManager.GetSkeletonData(skeletonName));
		for (int i = 0; i < mSkeleton.Slots.Count; i++)
		{
			GSpineSlot slot = new GSpineSlot(mSkeleton.Slots[i]);
			mSlots.Add(slot);
			AddChild(slot);
		}
		ListenForUpdate(Update);
	}

	/// <summary>
	/// The tint of every slot.
	/// </summary>
	public Color color
	{
		get { return mColor; }
		set
		{
			mColor = value;
			for (int i = 0; i < mSlots.Count; i++)
			{
				mSlots[i].color = value;
			}
		}
	}

	/// <summary>
	/// A skin the skeleton doesn't hold leaves the current one.
	/// </summary>
	public void SetSkin(string skinName)
	{
		mSkeleton.SetSkin(skinName);
		for (int i = 0; i < mSlots.Count; i++)
		{
			mSlots[i].Update(mSkeleton.Slots[i]);
		}
	}

	public bool DoesContainAnimation(string animationName)
	{
		return mSkeleton.Data.FindAnimation(animationName) != null;
	}

	/// <summary>
	/// Starts the named animation from its beginning; a name the skeleton doesn't hold is ignored.
	/// </summary>
	public void Play(string animationName, bool loop = true)
	{
		Spine.Animation animation = mSkeleton.Data.FindAnimation(animationName);
		if (animation != null)
		{
			mAnimation = animation;
			mLoop = loop;
			mTime = 0;
		}
	}

	/// <summary>
	/// Runs the animation while on a stage; one that doesn't loop stops at its end.
	/// </summary>
	private void Update()
	{
		if (mAnimation != null)
		{
			mTime += Time.deltaTime;
			if (mTime > mAnimation.Duration)
			{
				if (mLoop)
				{
					mTime -= mAnimation.Duration;
				}
				else
				{
					mAnimation = null;
				}
			}
		}
	}
}
