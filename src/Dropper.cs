using UnityEngine;

/// <summary>
/// The intro: the town drops in tile by tile, from the top-left corner to the bottom-right one.
/// </summary>
public static class Dropper
{
	/// <summary>
	/// Seconds added per step across or down the map; a 7x12 town takes 0.68 s.
	/// </summary>
	public const float TILE_DELAY = 0.04f;
	public const float DROP_HEIGHT = 1280f;
	public const float SOFT_HEIGHT = 64f;
	public const float DURATION = 0.5f;

	public static float GetTileDelay(Tile tile)
	{
		return GetTileDelay(tile, 0f);
	}

	public static float GetTileDelay(Tile tile, float extra)
	{
		return (tile.townX + tile.townY) * TILE_DELAY + extra;
	}

	/// <summary>
	/// Drops the node from high above onto where it stands, speeding up until it lands.
	/// </summary>
	public static Tween DropHard(FNode node, float delay)
	{
		float y = node.y;
		node.y += DROP_HEIGHT;
		return Go.to(node, DURATION, new TweenConfig().floatProp("y", y).setDelay(delay).setEaseType(EaseType.QuadIn));
	}

	/// <summary>
	/// Fades the node in as it settles from a little above.
	/// </summary>
	public static void DropSoft(FNode node, float delay)
	{
		float y = node.y;
		node.y += SOFT_HEIGHT;
		node.alpha = 0f;
		Go.to(node, DURATION, new TweenConfig().floatProp("y", y).floatProp("alpha", 1f).setDelay(delay).setEaseType(EaseType.QuadOut));
	}

	/// <summary>
	/// Grows the node from nothing to its scale.
	/// </summary>
	public static void Pop(FNode node, float delay, EaseType easeType)
	{
		float scale = node.scale;
		node.scale = 0f;
		Go.to(node, DURATION * 2f, new TweenConfig().floatProp("scale", scale).setDelay(delay).setEaseType(easeType));
	}
}
