// Stand-in for the NGUI UI toolkit (2.x): lays its children out in a grid of fixed cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the active children out in cells of cellWidth x cellHeight, rightwards (Horizontal) or downwards (Vertical)
/// from its origin, starting a new line after maxPerLine (0: one line); sorted by name when sorted is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;

	/// <summary>Set to lay the children out on the grid's next Update.</summary>
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>Lays the children out now; each keeps its z.</summary>
	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf)
				list.Add(t);
		if (sorted)
			list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		int x = 0, y = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}
