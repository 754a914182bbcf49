// Stand-in for the GoKit tween library: a chain that runs tweens and delays one after another.
using System.Collections.Generic;

public class TweenChain : AbstractTween
{
	private List<AbstractTween> mItems = new List<AbstractTween>();
	private int mIndex;
	/// <summary>Set once the current item has been rewound for this run.</summary>
	private bool mEntered;

	/// <summary>A chain waits for play().</summary>
	public TweenChain()
	{
	}

	public TweenChain append(AbstractTween tween)
	{
		mItems.Add(tween);
		return this;
	}

	public TweenChain appendDelay(float delay)
	{
		return append(new Tween(null, delay, new TweenConfig()));
	}

	public TweenChain prependDelay(float delay)
	{
		mItems.Insert(0, new Tween(null, delay, new TweenConfig()));
		return this;
	}

	/// <summary>The items' durations added up, without time scale.</summary>
	public override float totalDuration
	{
		get
		{
			float total = 0f;
			foreach (AbstractTween item in mItems)
				total += item.totalDuration;
			return total;
		}
	}

	public override void rewind()
	{
		mIndex = 0;
		mEntered = false;
	}

	/// <summary>Each item starts from its beginning when the chain reaches it, so a tween may be appended again.</summary>
	internal override float Advance(float dt)
	{
		dt *= timeScale;
		while (mIndex < mItems.Count)
		{
			if (!mEntered)
			{
				mItems[mIndex].rewind();
				mEntered = true;
			}
			dt = mItems[mIndex].Advance(dt);
			if (dt < 0f)
				return -1f;
			mIndex++;
			mEntered = false;
		}
		Finish();
		return timeScale > 0f ? dt / timeScale : 0f;
	}

	internal override bool HasTarget(object target)
	{
		return mItems.Exists(item => item.HasTarget(target));
	}
}
