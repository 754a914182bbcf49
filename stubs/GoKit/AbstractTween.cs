// Stand-in for the GoKit tween library: what tweens and chains share (play state, time scale, handlers).
using System;

public enum LoopType
{
	/// <summary>Each iteration starts again from the start values.</summary>
	RestartFromBeginning,
	/// <summary>Every other iteration runs backwards.</summary>
	PingPong
}

public abstract class AbstractTween
{
	/// <summary>Speeds up the run (not the delay): 2 runs twice as fast.</summary>
	public float timeScale = 1f;

	internal bool mIsRunning;
	internal bool mIsPaused;
	internal UpdateType mUpdateType = UpdateType.Update;
	protected Action<AbstractTween> mOnStart;
	protected Action<AbstractTween> mOnComplete;

	/// <summary>Seconds of the run, without delays or time scale.</summary>
	public abstract float totalDuration { get; }

	/// <summary>Starts or resumes, handing the tween to Go again if it was stopped.</summary>
	public void play()
	{
		mIsPaused = false;
		Go.addTween(this);
	}

	public void pause()
	{
		mIsPaused = true;
	}

	/// <summary>Back to the start; the next step reads the start values again.</summary>
	public abstract void rewind();

	/// <summary>Jumps to the end and completes.</summary>
	public void complete()
	{
		Advance(float.MaxValue);
	}

	/// <summary>Stops for good, without completing.</summary>
	public void destroy()
	{
		Go.removeTween(this);
	}

	public void setOnCompleteHandler(Action<AbstractTween> onComplete)
	{
		mOnComplete = onComplete;
	}

	public void setOnStartHandler(Action<AbstractTween> onStart)
	{
		mOnStart = onStart;
	}

	/// <summary>Moves on by dt seconds; returns the seconds left over once it has completed, else a negative value.</summary>
	internal abstract float Advance(float dt);

	internal abstract bool HasTarget(object target);

	/// <summary>Leaves Go first, so the handler may start it again.</summary>
	protected void Finish()
	{
		Go.removeTween(this);
		if (mOnComplete != null)
			mOnComplete(this);
	}
}
