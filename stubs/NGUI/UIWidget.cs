// Stand-in for the NGUI UI toolkit (2.x): the base of widgets, whose size is their transform's localScale. Nothing is
// drawn; colour, alpha and depth are kept.
using UnityEngine;

/// <summary>
/// The base of every widget. Its rectangle is relativeSize times the transform's localScale, centred on the
/// transform's origin.
/// </summary>
public abstract class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }

	/// <summary>The colour's alpha (GoKit tweens it by name).</summary>
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	/// <summary>Draw order among the panel's widgets.</summary>
	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Transform cachedTransform { get { return transform; } }

	/// <summary>The widget's size in units of its localScale.</summary>
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	/// <summary>Sets the size from the widget's content; the base keeps it.</summary>
	public virtual void MakePixelPerfect() { }
}
