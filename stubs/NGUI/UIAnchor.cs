// Stand-in for the NGUI UI toolkit (2.x): anchors an object to the screen's centre, offset by a fraction of the
// screen size.
using UnityEngine;

/// <summary>
/// Places its transform every frame at the screen's centre plus relativeOffset times the screen size, in the UI
/// units of the UIRoot above it. The anchor sits in the root's space, centred on the screen (directly below the root
/// or below the UI camera there).
/// </summary>
public class UIAnchor : MonoBehaviour
{
	/// <summary>The offset in screen fractions: (0, 1) is one screen height up.</summary>
	public Vector2 relativeOffset = Vector2.zero;

	void Update()
	{
		float h = NGUITools.FindInParents<UIRoot>(gameObject).activeHeight;
		Vector3 pos = transform.localPosition;
		pos.x = relativeOffset.x * Screen.width * h / Screen.height;
		pos.y = relativeOffset.y * h;
		transform.localPosition = pos;
	}
}
