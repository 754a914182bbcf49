/*
 * Helpers for drawing quads. BookmarkHolder recycles 18-slot FDrawingQuad arrays between an
 * available list and an active list. FDrawingQuadPool hands out pooled quads with a colour set.
 * FDrawingBorder holds a border's thickness, colour, gradient flag and top and bottom quads.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BookmarkHolder
{
	private List<FDrawingQuad[]> available;
	private List<FDrawingQuad[]> active;

	public BookmarkHolder()
	{
		available = new List<FDrawingQuad[]>();
		active = new List<FDrawingQuad[]>();
		// One empty bookmark is ready from the start, so the first GetNewActive allocates nothing.
		available.Add(new FDrawingQuad[18]);
	}

	public FDrawingQuad[] GetFirst()
	{
		if (active.Count > 0)
		{
			return active[0];
		}
		return null;
	}

	/// <summary>
	/// Takes the front available bookmark or allocates one, and appends it to active. GetFirst and
	/// RemoveFirst then work on the oldest active bookmark first.
	/// </summary>
	public FDrawingQuad[] GetNewActive(Tile tile)
	{
		if (active.Count > 0)
		{
			Debug.Log("GetNewActive with active.Count for tile " + tile.locationString + " (before): " + active.Count);
		}

		// Reuse (or create) and return a bookmark ready for active use
		if (available.Count > 0)
		{
			FDrawingQuad[] bookmark = available[0];
			available.RemoveAt(0);
			active.Add(bookmark);
			return bookmark;
		}
		else
		{
			FDrawingQuad[] bookmark = new FDrawingQuad[18];
			active.Add(bookmark);

			return bookmark;
		}
	}

	/// <summary>
	/// Slots are cleared before the bookmark goes back to available, so a reused bookmark starts
	/// empty. The quads it held are not returned anywhere.
	/// </summary>
	public void RemoveFirst()
	{
		if (active.Count > 0)
		{
			FDrawingQuad[] bookmark = active[0];
			active.RemoveAt(0);
			available.Add(bookmark);
			for (int i = 0; i < bookmark.Length; ++i)
			{
				bookmark[i] = null;
			}
		}
	}

	public void RemoveAll()
	{
		// Walking backwards lets RemoveAt run without shifting entries not yet visited.
		for (int j = active.Count - 1; j >= 0; j--)
		{
			FDrawingQuad[] bookmark = active[j];
			for (int i = 0; i < bookmark.Length; ++i)
			{
				bookmark[i] = null;
			}

			active.RemoveAt(j);
			available.Add(bookmark);
		}
	}
}

public class FDrawingQuadPool : ObjectPool<FDrawingQuad>
{
	public FDrawingQuadPool()
	{
	}
	
	/// <summary>
	/// Get a quad from the pool and set its color.
	/// </summary>
	/// <param name="color">The color to apply to the quad</param>
	/// <returns>
	/// A <see cref="FDrawingQuad"/>
	/// </returns>
	public FDrawingQuad GetObject(Color color)
	{
		FDrawingQuad quad = GetObject();
		quad.SetColor(color);
		return quad;
	}
}

// Drawing border class
public class FDrawingBorder
{
	public Color color;
	public float thickness;
    public bool gradient;
    public FDrawingQuad topQuad, bottomQuad;

    public FDrawingBorder(float thickness, Color color, bool gradient)
	{
        this.thickness = thickness;
        this.gradient = gradient;
        this.color = color;
        this.topQuad = this.bottomQuad = null;
    }

    public FDrawingBorder(FDrawingBorder model)
    {
        Copy(model);
    }

    public FDrawingBorder Clone()
    {
        return new FDrawingBorder(this);
    }

    public void Copy(FDrawingBorder model)
    {
        this.thickness = model.thickness;
        this.gradient = model.gradient;
        this.color = model.color;

        // The quads are copied by reference, so a clone shares the same top and bottom quads as
        // its model.
        this.topQuad = model.topQuad;
        this.bottomQuad = model.bottomQuad;
    }
}
