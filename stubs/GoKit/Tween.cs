// Stand-in for the GoKit tween library: a tween of one target's properties, with its eases.
using System;
using System.Collections.Generic;

public enum EaseType
{
	Linear,
	SineIn,
	SineOut,
	SineInOut,
	QuadIn,
	QuadOut,
	QuadInOut,
	CubicIn,
	CubicOut,
	CubicInOut,
	ExpoIn,
	ExpoOut,
	CircOut,
	BackOut,
	ElasticOut,
	BounceIn
}

public class Tween : AbstractTween
{
	public EaseType easeType;

	private object mTarget;
	private float mDuration;
	private int mIterations;
	private LoopType mLoopType;
	private float mDelay;
	private List<TweenProperty> mProperties = new List<TweenProperty>();
	private bool mStarted;
	private float mDelayElapsed;
	private float mElapsed;

	/// <summary>Copies the config, which may be changed and used again afterwards. Go.to runs it; a chain runs it when appended.</summary>
	public Tween(object target, float duration, TweenConfig config)
	{
		mTarget = target;
		mDuration = duration;
		mIterations = config.mIterations;
		mLoopType = config.loopType;
		mDelay = config.mDelay;
		easeType = config.easeType;
		mUpdateType = config.mUpdateType;
		mIsPaused = config.mIsPaused;
		mOnStart = config.mOnStart;
		mOnComplete = config.mOnComplete;
		foreach (TweenProperty property in config.mProperties)
			mProperties.Add(property.Copy(target));
	}

	/// <summary>Duration times iterations; endless tweens last forever.</summary>
	public override float totalDuration
	{
		get { return mIterations < 0 ? float.PositiveInfinity : mDuration * mIterations; }
	}

	public override void rewind()
	{
		mStarted = false;
		mDelayElapsed = 0f;
		mElapsed = 0f;
	}

	/// <summary>The start values are read when the delay is over; then the start handler runs.</summary>
	internal override float Advance(float dt)
	{
		if (!mStarted)
		{
			mDelayElapsed += dt;
			if (mDelayElapsed < mDelay)
				return -1f;
			dt = mDelayElapsed - mDelay;
			mStarted = true;
			foreach (TweenProperty property in mProperties)
				property.Begin(mTarget);
			if (mOnStart != null)
				mOnStart(this);
		}
		mElapsed += dt * timeScale;
		float total = totalDuration;
		bool done = mElapsed >= total;
		int iteration = done ? mIterations - 1 : (mDuration > 0f ? (int)(mElapsed / mDuration) : 0);
		float t = done || mDuration <= 0f ? 1f : mElapsed / mDuration - iteration;
		if (mLoopType == LoopType.PingPong && iteration % 2 == 1)
			t = 1f - t;
		float eased = Ease(easeType, t);
		for (int i = 0; i < mProperties.Count; i++)
			mProperties[i].Apply(mTarget, eased, done);
		if (!done)
			return -1f;
		float left = timeScale > 0f ? (mElapsed - total) / timeScale : 0f;
		Finish();
		return left;
	}

	internal override bool HasTarget(object target)
	{
		return ReferenceEquals(mTarget, target);
	}

	/// <summary>Drops the properties the newer tween of the same target also tweens; true when none is left.</summary>
	internal bool RemovePropertiesOf(Tween newer)
	{
		if (!ReferenceEquals(mTarget, newer.mTarget))
			return false;
		mProperties.RemoveAll(p => newer.mProperties.Exists(q => q.mName == p.mName));
		return mProperties.Count == 0;
	}

	/// <summary>The eased fraction of the way at the fraction t of the time.</summary>
	private static float Ease(EaseType easeType, float t)
	{
		double u = 1.0 - t;
		switch (easeType)
		{
			case EaseType.SineIn: return (float)(1.0 - Math.Cos(t * Math.PI / 2.0));
			case EaseType.SineOut: return (float)Math.Sin(t * Math.PI / 2.0);
			case EaseType.SineInOut: return (float)((1.0 - Math.Cos(t * Math.PI)) / 2.0);
			case EaseType.QuadIn: return t * t;
			case EaseType.QuadOut: return (float)(1.0 - u * u);
			case EaseType.QuadInOut: return t < 0.5f ? 2f * t * t : (float)(1.0 - 2.0 * u * u);
			case EaseType.CubicIn: return t * t * t;
			case EaseType.CubicOut: return (float)(1.0 - u * u * u);
			case EaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : (float)(1.0 - 4.0 * u * u * u);
			case EaseType.ExpoIn: return t <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (t - 1.0));
			case EaseType.ExpoOut: return t >= 1f ? 1f : (float)(1.0 - Math.Pow(2.0, -10.0 * t));
			case EaseType.CircOut: return (float)Math.Sqrt(1.0 - u * u);
			case EaseType.BackOut: return (float)(1.0 - u * u * (2.70158 * u - 1.70158));
			case EaseType.ElasticOut: return t <= 0f || t >= 1f ? t : (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t - 0.075) * 2.0 * Math.PI / 0.3) + 1.0);
			case EaseType.BounceIn: return 1f - BounceOut(1f - t);
			default: return t;
		}
	}

	private static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
