using System;
using System.Collections.Generic;

/// <summary>
/// Keeps objects for reuse. GetObject hands out the last one put back, and makes a new T when the
/// pool is empty.
/// </summary>
public class ObjectPool<T>
{
	protected List<T> mObjects = new List<T>();

	public void Preload(int count)
	{
		for (int i = 0; i < count; i++)
		{
			mObjects.Add(Activator.CreateInstance<T>());
		}
	}

	public virtual T GetObject()
	{
		if (mObjects.Count > 0)
		{
			T result = mObjects[mObjects.Count - 1];
			mObjects.RemoveAt(mObjects.Count - 1);
			return result;
		}
		return Activator.CreateInstance<T>();
	}

	public void PutObject(T obj)
	{
		mObjects.Add(obj);
	}
}
