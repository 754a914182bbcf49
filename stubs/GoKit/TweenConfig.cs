// Stand-in for the GoKit tween library: the settings a tween copies when it is made.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TweenConfig
{
	public EaseType easeType = Go.defaultEaseType;
	public LoopType loopType = LoopType.RestartFromBeginning;

	internal List<TweenProperty> mProperties = new List<TweenProperty>();
	internal float mDelay;
	internal int mIterations = 1;
	internal UpdateType mUpdateType = UpdateType.Update;
	internal bool mIsPaused;
	internal Action<AbstractTween> mOnStart;
	internal Action<AbstractTween> mOnComplete;

	internal TweenConfig Add(string name, bool isRelative, params float[] value)
	{
		mProperties.Add(new TweenProperty(name, value, isRelative));
		return this;
	}

	public TweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		return Add(propertyName, isRelative, endValue);
	}

	public TweenConfig intProp(string propertyName, int endValue, bool isRelative = false)
	{
		return Add(propertyName, isRelative, endValue);
	}

	public TweenConfig colorProp(string propertyName, Color endValue)
	{
		return Add(propertyName, false, endValue.r, endValue.g, endValue.b, endValue.a);
	}

	public TweenConfig vector2Prop(string propertyName, Vector2 endValue, bool isRelative = false)
	{
		return Add(propertyName, isRelative, endValue.x, endValue.y);
	}

	public TweenConfig vector3Prop(string propertyName, Vector3 endValue, bool isRelative = false)
	{
		return Add(propertyName, isRelative, endValue.x, endValue.y, endValue.z);
	}

	/// <summary>Only the z of the Vector3 property changes.</summary>
	public TweenConfig vector3ZProp(string propertyName, float endValue, bool isRelative)
	{
		Add(propertyName, isRelative, 0f, 0f, endValue);
		mProperties[mProperties.Count - 1].mZOnly = true;
		return this;
	}

	public TweenConfig vector4Prop(string propertyName, Vector4 endValue)
	{
		return Add(propertyName, false, endValue.x, endValue.y, endValue.z, endValue.w);
	}

	/// <summary>The Transform's localScale, the same on every axis.</summary>
	public TweenConfig scale(float endValue)
	{
		return Add("localScale", false, endValue, endValue, endValue);
	}

	public TweenConfig scale(Vector3 endValue, bool isRelative = false)
	{
		return vector3Prop("localScale", endValue, isRelative);
	}

	/// <summary>The Transform's eulerAngles, so a full turn is (0,0,360).</summary>
	public TweenConfig rotation(Vector3 endValue, bool isRelative)
	{
		return vector3Prop("eulerAngles", endValue, isRelative);
	}

	public TweenConfig localRotation(Vector3 endValue)
	{
		return vector3Prop("localEulerAngles", endValue);
	}

	public TweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		return vector3Prop("localPosition", endValue, isRelative);
	}

	/// <summary>
	/// Jitters the Transform's position or angles (Rotation is Eulers) by up to the magnitude, fading out, every
	/// frameMod frames; it ends where it started. The game never shakes local properties.
	/// </summary>
	public TweenConfig shake(Vector3 shakeMagnitude, ShakeType shakeType, int frameMod, bool useLocalProperties = false)
	{
		Add(shakeType == ShakeType.Position ? "position" : "eulerAngles", false, shakeMagnitude.x, shakeMagnitude.y, shakeMagnitude.z);
		mProperties[mProperties.Count - 1].mShakeFrameMod = Math.Max(frameMod, 1);
		return this;
	}

	public TweenConfig setDelay(float seconds)
	{
		mDelay = seconds;
		return this;
	}

	public TweenConfig setEaseType(EaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	/// <summary>-1 runs forever; with PingPong each direction counts.</summary>
	public TweenConfig setIterations(int iterations)
	{
		mIterations = iterations;
		return this;
	}

	public TweenConfig setIterations(int iterations, LoopType loopType)
	{
		this.loopType = loopType;
		return setIterations(iterations);
	}

	public TweenConfig setUpdateType(UpdateType updateType)
	{
		mUpdateType = updateType;
		return this;
	}

	public TweenConfig startPaused()
	{
		mIsPaused = true;
		return this;
	}

	public TweenConfig onStart(Action<AbstractTween> onStart)
	{
		mOnStart = onStart;
		return this;
	}

	public TweenConfig onComplete(Action<AbstractTween> onComplete)
	{
		mOnComplete = onComplete;
		return this;
	}
}
