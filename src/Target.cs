/*
 * Describes a destination on a tile, either a plain waypoint or a building. Both shorthand
 * constructors route through the general one, which also converts the local position to a global
 * position through the tile's town.
 */
using UnityEngine;

public class Target {

	public Tile tile;
	public Type type;
	public Vector2 pos;
	public Vector2 globalPos;
	public Building building;

	// GENERAL TARGET
	public Target(Tile givenTile, Type givenType, Vector2 givenPos, Building givenBuilding) {
		tile = givenTile;
		type = givenType;
		pos = givenPos;
		globalPos = givenTile.town.LocalToGlobal(pos);
		building = givenBuilding;
	}

	// WAYPOINT TARGET
	public Target(Tile givenTile, Vector2 givenPos) : this(givenTile, Type.Waypoint, givenPos, null) {
	}

	// BUILDING TARGET
	public Target(Tile givenTile, Building givenBuilding, Vector2 givenPos) : this(givenTile, Type.Building, givenPos, givenBuilding) {
	}

	public enum Type{ Building, Waypoint }
}
