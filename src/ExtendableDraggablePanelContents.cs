using UnityEngine;

/// <summary>
/// Sits on the collider over a panel's contents and tells the panel when they are pressed.
/// </summary>
public class ExtendableDraggablePanelContents : MonoBehaviour
{
	public ExtendableDraggablePanel draggablePanel;

	void OnPress(bool isPressed)
	{
		draggablePanel.Press(isPressed);
	}
}
