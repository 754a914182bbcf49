// Stand-in for the NGUI UI toolkit (2.x): the UI camera's event dispatcher. The host delivers the clicks (OnPress,
// OnClick by SendMessage); this keeps the hover state and the enabled switch.
using UnityEngine;

/// <summary>
/// Sits on the UI camera; NGUI dispatches no input through a disabled one.
/// </summary>
public class UICamera : MonoBehaviour
{
	/// <summary>The object under the pointer, or null (the host delivers no hover, so it stays null unless set).</summary>
	public static GameObject hoveredObject;

	/// <summary>True while the pointer hovers go.</summary>
	public static bool IsHighlighted(GameObject go)
	{
		return hoveredObject != null && hoveredObject == go;
	}
}
