// Stand-in for the NGUI UI toolkit (2.x): sends a message to a target when its object is clicked, pressed or released.
using UnityEngine;

/// <summary>
/// On its trigger, sends functionName to target (its own object when none), with this object as the argument and no
/// receiver required.
/// </summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
			Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
			return;
		if (target == null)
			target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
