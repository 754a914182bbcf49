// Stand-in for the NGUI UI toolkit (2.x): lays its children out in a grid of fixed cells.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the active children out in one line of cells of cellWidth x cellHeight, rightwards (Horizontal) or downwards
/// (Vertical) from its origin; sorted by name when sorted is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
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

		int i = 0;
		foreach (Transform t in list)
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * i, 0f, z)
				: new Vector3(0f, -cellHeight * i, z);
			++i;
		}
	}
}
