// Stand-in for the GoKit tween library: one tweened property of a target, found by name on its runtime type.
using System;
using System.Reflection;
using UnityEngine;

public enum ShakeType
{
	Position,
	Eulers
}

public class TweenProperty
{
	internal string mName;
	internal bool mZOnly;
	/// <summary>Above 0 for a shake: the frames between jitters.</summary>
	internal int mShakeFrameMod;
	internal bool mIsFrom;

	/// <summary>The end value (or the start, for a from-tween; the magnitude, for a shake), as up to four floats.</summary>
	private float[] mValue = new float[4];
	private bool mIsRelative;
	private float[] mStart;
	private float[] mEnd;
	private int mFrames;
	private PropertyInfo mProperty;
	private Type mType;

	internal TweenProperty(string name, float[] value, bool isRelative)
	{
		mName = name;
		value.CopyTo(mValue, 0);
		mIsRelative = isRelative;
	}

	/// <summary>This tween's own copy, with the target's member found (a missing one throws here, at the call).</summary>
	internal TweenProperty Copy(object target)
	{
		TweenProperty copy = (TweenProperty)MemberwiseClone();
		copy.Find(target);
		return copy;
	}

	/// <summary>Reads the start; relative values count from it.</summary>
	internal void Begin(object target)
	{
		object start = mProperty.GetValue(target);
		mType = start.GetType();
		float[] current = ToFloats(start);
		float[] value = (float[])mValue.Clone();
		for (int i = 0; i < 4; i++)
		{
			if (mIsRelative)
				value[i] += current[i];
			if (mShakeFrameMod > 0 || (mZOnly && i != 2))
				value[i] = current[i];
		}
		mStart = mIsFrom ? value : current;
		mEnd = mIsFrom ? current : value;
		mFrames = 0;
	}

	/// <summary>Sets the value at the eased fraction of the way.</summary>
	internal void Apply(object target, float eased, bool done)
	{
		float[] value = new float[4];
		for (int i = 0; i < 4; i++)
			value[i] = mStart[i] + (mEnd[i] - mStart[i]) * eased;
		if (mShakeFrameMod > 0 && !done)
		{
			if (++mFrames % mShakeFrameMod != 0)
				return;
			for (int i = 0; i < 3; i++)
				value[i] += UnityEngine.Random.Range(-1f, 1f) * mValue[i] * (1f - eased);
		}
		object next;
		if (mType == typeof(float))
			next = value[0];
		else if (mType == typeof(int))
			next = (int)Math.Round(value[0]);
		else if (mType == typeof(Color))
			next = new Color(value[0], value[1], value[2], value[3]);
		else if (mType == typeof(Vector2))
			next = new Vector2(value[0], value[1]);
		else if (mType == typeof(Vector3))
			next = new Vector3(value[0], value[1], value[2]);
		else
			next = new Vector4(value[0], value[1], value[2], value[3]);
		mProperty.SetValue(target, next);
	}

	/// <summary>The public property of that name, from the runtime type up.</summary>
	private void Find(object target)
	{
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			mProperty = type.GetProperty(mName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (mProperty != null)
				return;
		}
		throw new MissingMemberException(target.GetType().Name, mName);
	}

	private static float[] ToFloats(object value)
	{
		if (value is float)
			return new float[] { (float)value, 0f, 0f, 0f };
		if (value is int)
			return new float[] { (int)value, 0f, 0f, 0f };
		if (value is Color)
		{
			Color c = (Color)value;
			return new float[] { c.r, c.g, c.b, c.a };
		}
		if (value is Vector2)
		{
			Vector2 v = (Vector2)value;
			return new float[] { v.x, v.y, 0f, 0f };
		}
		if (value is Vector3)
		{
			Vector3 v = (Vector3)value;
			return new float[] { v.x, v.y, v.z, 0f };
		}
		Vector4 w = (Vector4)value;
		return new float[] { w.x, w.y, w.z, w.w };
	}
}
