// Stand-in for the NGUI UI toolkit (2.x): anchors an object to a side of the screen, offset by a fraction of the
// screen size.
using UnityEngine;

/// <summary>
/// Places its transform every frame at its side of the screen plus relativeOffset times the screen size, in the UI
/// units of the UIRoot above it (screen pixels without one). The anchor sits in the root's space, centred on the
/// screen (directly below the root or below the UI camera there).
/// </summary>
public class UIAnchor : MonoBehaviour
{
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	static readonly Vector2[] sSides =
	{
		new Vector2(-0.5f, -0.5f), new Vector2(-0.5f, 0f), new Vector2(-0.5f, 0.5f), new Vector2(0f, 0.5f),
		new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0f), new Vector2(0.5f, -0.5f), new Vector2(0f, -0.5f), Vector2.zero,
	};

	public Side side = Side.Center;

	/// <summary>The offset in screen fractions: (0, 1) is one screen height up.</summary>
	public Vector2 relativeOffset = Vector2.zero;

	/// <summary>The screen size in UI units.</summary>
	protected Vector2 screenSize
	{
		get
		{
			UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
			float h = root != null ? root.activeHeight : Screen.height;
			return new Vector2(Screen.width * h / Screen.height, h);
		}
	}

	protected virtual void Update()
	{
		Vector2 size = screenSize;
		Vector2 p = sSides[(int)side] + relativeOffset;
		Vector3 pos = transform.localPosition;
		pos.x = p.x * size.x;
		pos.y = p.y * size.y;
		transform.localPosition = pos;
	}
}
