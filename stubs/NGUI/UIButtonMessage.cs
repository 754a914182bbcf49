// Stand-in for the NGUI UI toolkit (2.x): sends a message to a target when its object is clicked, pressed or released.
using UnityEngine;

/// <summary>
/// On its trigger, sends functionName to target, with this object as the argument and no receiver required.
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
		if ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))
			Send();
	}

	void OnClick()
	{
		if (trigger == Trigger.OnClick)
			Send();
	}

	void Send()
	{
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
