/*
 * Base for whatever a truck can drive on in a tile: the constructor registers it as the parent
 * tile's drivable, and subclasses override Init and WillBeBlocked.
 */
using UnityEngine;

public class Drivable : FNode {
	
	public bool isBlocked = false;
	public bool isTurbo = false;
	public bool isStraight = false;
	public bool isDirectional = false;
	public int direction;
	public bool visible = true;
	/// <summary>
	/// -1 means no exclusive entry side; Tile.IsDrivableFrom compares it only when it isn't -1.
	/// </summary>
	public int exclusiveAccessDirection = -1;
	
	 protected Tile parentTile;
	
	public Drivable(Tile parent) {
		parentTile = parent;
		parentTile.drivable = this;
	}
	
	public virtual void Init(){
		
	}
	
	public virtual bool WillBeBlocked() {
		return false;
	}
}
