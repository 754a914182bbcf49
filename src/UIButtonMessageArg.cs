using UnityEngine;

/// <summary>
/// This script can be used to call a specified function on the target object when a specific action such as
/// OnClick, OnMouseOver, OnMouseOut, OnPress and OnRelease occurs. It can also work on 3D Physics objects (that have colliders).
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Message Arguments")]
public class UIButtonMessageArg : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public int arg;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	bool mStarted = false;
	bool mHighlighted = false;

	void Start () { mStarted = true; }

	/// <summary>
	/// Reapplies hover only if the object was highlighted before it was disabled, so a mouse-over
	/// or mouse-out trigger can fire again on re-enable.
	/// </summary>
	void OnEnable () { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }

	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut)) Send();
			// Records the hover state even when no message is sent, so OnEnable can restore it
			// later.
			mHighlighted = isOver;
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
				(!isPressed && trigger == Trigger.OnRelease)) Send();
		}
	}

	void OnClick ()		{ if (enabled && trigger == Trigger.OnClick)		Send(); }
	void OnDoubleClick ()	{ if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	/// <summary>
	/// Send out the function message.
	/// </summary>

	void Send ()
	{
		// With no function name nothing is sent, and target is not defaulted either.
		if (string.IsNullOrEmpty(functionName)) return;
		// A null target is replaced with this object permanently, not just for this call.
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			// GetComponentsInChildren includes the target's own transform, so the target receives
			// the message too.
			Transform[] list = target.GetComponentsInChildren<Transform>();

			for (int i = 0, imax = list.Length; i < imax; ++i)
			{
				Transform t = list[i];
				// The same int arg goes to every receiver, and objects without a matching method
				// are skipped silently.
				t.gameObject.SendMessage(functionName, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
}
