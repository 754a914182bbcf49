// Stand-in for the NGUI UI toolkit (2.x): the UI camera's event dispatcher. The host delivers the clicks (OnPress,
// OnClick by SendMessage); this keeps the enabled switch.
using UnityEngine;

/// <summary>
/// Sits on the UI camera; NGUI dispatches no input through a disabled one.
/// </summary>
public class UICamera : MonoBehaviour
{
	/// <summary>True while the pointer hovers go: never, as the host delivers no hover.</summary>
	public static bool IsHighlighted(GameObject go)
	{
		return false;
	}
}
