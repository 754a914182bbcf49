using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the truck's queued route on the trail stage: one piece per tile, from the previous tile's
/// centre to its own, shifted sideways by the truck's lane. A piece's quads (the line in the ice
/// colour and its two borders) are the tile's bookmark, which goes when the truck leaves the tile.
/// </summary>
public class TruckTrail : FNode
{
	private const float LINE_WIDTH = 12f;
	private const float LANE_WIDTH = 16f;

	private Truck mTruck;
	private FContainer mDrawing = new FContainer();
	private BookmarkHolder mBookmarks = new BookmarkHolder();
	private FDrawingQuadPool mPool = new FDrawingQuadPool();
	private FDrawingBorder mBorder = new FDrawingBorder(3f, Color.gray, false);
	// The tiles and pieces of the active bookmarks, oldest first.
	private List<Tile> mTiles = new List<Tile>();
	private List<FNode> mPieces = new List<FNode>();
	private Tile mLastTile;
	private Tile mTruckTile;
	private Color mColor;
	private float mLaneOffset;

	public TruckTrail(Truck truck)
	{
		mTruck = truck;
		ICDMain.stageTrail.AddChild(mDrawing);
		ListenForUpdate(Update);
	}

	private void Update()
	{
		// Once the truck is on another tile, the pieces before that tile's are behind it.
		if (mTruck.currentTile != mTruckTile)
		{
			mTruckTile = mTruck.currentTile;
			int index = mTiles.IndexOf(mTruckTile);
			for (int i = index < 0 ? mTiles.Count : index; i > 0; i--)
			{
				RemoveFirst();
			}
		}
	}

	/// <summary>
	/// Draws the way into the tile from the end of the route, or from the truck's tile.
	/// </summary>
	public void Append(Tile tile)
	{
		Vector2 from = (mLastTile != null ? mLastTile : mTruck.currentTile).GetPosition();
		Vector2 to = tile.GetPosition();
		Vector2 way = to - from;
		mLastTile = tile;

		FDrawingQuad[] bookmark = mBookmarks.GetNewActive(tile);
		bookmark[0] = mPool.GetObject(mColor);
		bookmark[1] = mPool.GetObject(mBorder.color);
		bookmark[2] = mPool.GetObject(mBorder.color);

		FNode piece = new FNode();
		piece.SetPosition((from + to) / 2 + new Vector2(way.y, -way.x).normalized * mLaneOffset);
		piece.rotation = RXUtils.GetAngle(way);
		piece.scaleX = way.magnitude;
		piece.scaleY = LINE_WIDTH + 2 * mBorder.thickness;
		piece.data = bookmark;
		mDrawing.AddChild(piece);
		mTiles.Add(tile);
		mPieces.Add(piece);
	}

	/// <summary>
	/// Removes the tile's bookmark when it is the oldest one.
	/// </summary>
	public void RemoveBookmarks(Tile tile)
	{
		if (mTiles.Count > 0 && mTiles[0] == tile)
		{
			RemoveFirst();
		}
	}

	/// <summary>
	/// Removes every bookmark, then draws the given tiles anew from the truck's tile.
	/// </summary>
	public void Clear(Queue<Tile> tiles)
	{
		while (mTiles.Count > 0)
		{
			RemoveFirst();
		}
		mLastTile = null;
		foreach (Tile tile in tiles)
		{
			Append(tile);
		}
	}

	private void RemoveFirst()
	{
		FDrawingQuad[] bookmark = mBookmarks.GetFirst();
		for (int i = 0; i < bookmark.Length; i++)
		{
			if (bookmark[i] != null)
			{
				mPool.PutObject(bookmark[i]);
			}
		}
		mBookmarks.RemoveFirst();
		mDrawing.RemoveChild(mPieces[0]);
		mPieces.RemoveAt(0);
		mTiles.RemoveAt(0);
	}

	public void SwitchColor(Ice.Type iceType)
	{
		mColor = iceType == Ice.Type.Blue ? new Color(0.15f, 0.3f, 0.5f) : new Color(0.15f, 0.45f, 0.15f);
		for (int i = 0; i < mPieces.Count; i++)
		{
			((FDrawingQuad[])mPieces[i].data)[0].SetColor(mColor);
		}
	}

	/// <summary>
	/// Lanes count from 1; with two trucks their trails run half a lane either side of the road's middle.
	/// </summary>
	public void SetLane(int totalTrucks, int lane)
	{
		mLaneOffset = (lane - (totalTrucks + 1) / 2f) * LANE_WIDTH;
	}
}
