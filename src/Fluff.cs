/*
 * Places a decorative sprite on a town tile. The tile id selects an image from gidMap, and the
 * sprite is lifted 64 units plus any per-id offset. It is then sorted by height and dropped in
 * with an elastic pop.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fluff : FSprite
{
	public static Dictionary<int,string> gidMap = new Dictionary<int, string>() {
		{49, "pond"},
		{50, "tree"},
		{51, "bush"},
		{52, "garden"},
		{57, "tree1"},
		{58, "tree2"},
		{59, "tree3"},
		{60, "plant_eyeballs"},
		{65, "fish"},
		{66, "stone"},
		{67, "cactus1"},
		{68, "cactus2"},
	};

	public static Dictionary<int,int[]> offsets = new Dictionary<int, int[]>() {
		{50, new []{0,-62}},
		{68, new []{0,-24}},
	};

	/// <summary>
	/// An id missing from gidMap throws KeyNotFoundException here, before the sprite exists.
	/// </summary>
	public Fluff(Tile tile, int gid) : base("fluff/fluff_" + gidMap[gid]) {
		tile.town.AddChild(this);

		Vector2 offset = new Vector2(0,-64);
		// Per-id offsets add to the base lift, so id 50 ends up at (0, -126) from the tile
		// position.
		if (offsets.ContainsKey(gid)) {
			offset.x += offsets[gid][0];
			offset.y += offsets[gid][1];
		}

		SetPosition(tile.GetPosition() + offset);
		// Negating y gives sprites placed lower a larger sortZ.
		sortZ = -GetPosition().y;
		anchorY = 0;

		Dropper.Pop(this, Dropper.GetTileDelay(tile, 2f), EaseType.ElasticOut);
	}
}
