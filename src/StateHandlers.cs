using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Runs a state machine's handlers, found by name on its owner's runtime type (private and protected too):
/// &lt;State&gt;_EnterState, &lt;State&gt;_ExitState, &lt;State&gt;_Update, &lt;State&gt;_FixedUpdate.
/// </summary>
public class StateHandlers
{
	private object mOwner;
	private Enum mCurrent;
	// Handlers by method name; null where the owner has none.
	private Dictionary<string, Action> mHandlers = new Dictionary<string, Action>();

	public StateHandlers(object owner)
	{
		mOwner = owner;
	}

	/// <summary>
	/// Null before the first change.
	/// </summary>
	public Enum current
	{
		get { return mCurrent; }
	}

	/// <summary>
	/// Runs the old state's exit handler, then the new state's enter handler. A state set inside the
	/// enter handler stands, because it is set after this one.
	/// </summary>
	public void Change(Enum next)
	{
		if (mCurrent != null)
		{
			Invoke(mCurrent + "_ExitState");
		}
		mCurrent = next;
		Invoke(next + "_EnterState");
	}

	/// <summary>
	/// Runs the current state's handler with this suffix ("Update", "FixedUpdate") when the owner has it.
	/// </summary>
	public void Run(string suffix)
	{
		if (mCurrent != null)
		{
			Invoke(mCurrent + "_" + suffix);
		}
	}

	private void Invoke(string name)
	{
		Action handler;
		if (!mHandlers.TryGetValue(name, out handler))
		{
			MethodInfo method = mOwner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			handler = method == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), mOwner, method);
			mHandlers[name] = handler;
		}
		if (handler != null)
		{
			handler();
		}
	}
}
