// Stand-in for the GoKit tween library: Go, which runs the tweens from its own object, kept across scenes.
using System.Collections.Generic;
using UnityEngine;

public enum UpdateType
{
	Update,
	FixedUpdate,
	/// <summary>Each frame, by unscaled time.</summary>
	TimeScaleIndependentUpdate
}

public enum DuplicatePropertyRuleType
{
	None,
	/// <summary>A new tween takes over the properties it shares with a running tween on the same target.</summary>
	RemoveRunningProperty
}

public class Go : MonoBehaviour
{
	public static EaseType defaultEaseType = EaseType.Linear;
	public static DuplicatePropertyRuleType duplicatePropertyRule = DuplicatePropertyRuleType.None;

	private static Go sInstance;

	private List<AbstractTween> mTweens = new List<AbstractTween>();
	private float mLastRealtime;

	/// <summary>A tween of the target's properties, running at once (after its delay) unless the config starts it paused.</summary>
	public static Tween to(object target, float duration, TweenConfig config)
	{
		Tween tween = new Tween(target, duration, config);
		addTween(tween);
		return tween;
	}

	internal static void addTween(AbstractTween tween)
	{
		if (sInstance == null)
		{
			GameObject go = new GameObject("Go");
			DontDestroyOnLoad(go);
			sInstance = go.AddComponent<Go>();
			sInstance.mLastRealtime = Time.realtimeSinceStartup;
		}
		if (tween.mIsRunning)
			return;
		Tween newTween = tween as Tween;
		if (newTween != null && duplicatePropertyRule == DuplicatePropertyRuleType.RemoveRunningProperty)
		{
			foreach (AbstractTween running in sInstance.mTweens.ToArray())
			{
				Tween other = running as Tween;
				if (other != null && other.RemovePropertiesOf(newTween))
					removeTween(other);
			}
		}
		sInstance.mTweens.Add(tween);
		tween.mIsRunning = true;
	}

	public static void removeTween(AbstractTween tween)
	{
		if (sInstance != null)
			sInstance.mTweens.Remove(tween);
		tween.mIsRunning = false;
	}

	/// <summary>Stops the tweens of the target (the same object), and the chains holding one.</summary>
	public static void killAllTweensWithTarget(object target)
	{
		if (sInstance == null)
			return;
		foreach (AbstractTween tween in sInstance.mTweens.ToArray())
		{
			if (tween.HasTarget(target))
				removeTween(tween);
		}
	}

	private void Update()
	{
		float realtime = Time.realtimeSinceStartup;
		Run(UpdateType.Update, Time.deltaTime);
		Run(UpdateType.TimeScaleIndependentUpdate, realtime - mLastRealtime);
		mLastRealtime = realtime;
	}

	private void FixedUpdate()
	{
		Run(UpdateType.FixedUpdate, Time.fixedDeltaTime);
	}

	private void Run(UpdateType updateType, float dt)
	{
		foreach (AbstractTween tween in mTweens.ToArray())
		{
			if (tween.mIsRunning && !tween.mIsPaused && tween.mUpdateType == updateType)
				tween.Advance(dt);
		}
	}
}
