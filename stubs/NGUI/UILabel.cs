// Stand-in for the NGUI UI toolkit (2.x): a text label. Fonts are not shipped: the text is kept, not drawn; the
// label's localScale is its font size, as in NGUI.
using UnityEngine;

/// <summary>
/// A text widget. NGUI colour tags ([rrggbb]) and "\n" stay in the text as written.
/// </summary>
public class UILabel : UIWidget
{
	string mText = "";
	int mLineWidth;

	public string text { get { return mText; } set { mText = value; } }

	/// <summary>The wrap width in pixels (0: no wrapping). Kept; the blank font does not wrap.</summary>
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

	/// <summary>In font sizes: a blank glyph is half as wide as a line is high; one line per "\n".</summary>
	public override Vector2 relativeSize
	{
		get
		{
			if (string.IsNullOrEmpty(mText))
				return Vector2.zero;
			string[] lines = mText.Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}
