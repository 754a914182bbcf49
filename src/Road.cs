/*
 * A road piece whose sprite is chosen from which neighbours connect to it, plus one-way and turbo
 * markings and timed blockades. Init counts connected neighbours to pick end, straight, turn,
 * T-junction or crossing art and a quarter-turn rotation; it can run again to swap the sprite in
 * place. Update checks the town's wishTimer against each blockade window every frame. HilightTurbo
 * flashes a fill sprite whenever a truck drives over a turbo tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class Road : Drivable {
	
	private List<Blockade> mBlockades = new List<Blockade>();
	
	private FSprite blockadeSprite;
	
	private FSprite extraSprite;
	
	private FSprite turboHilight;
	private TweenConfig turboHilightTC;
	private Tween turboHilightTween;
	
	private FSprite sprite;
	
	public Road(Tile parent) : base (parent) {
		parentTile.drivable = this;
		
		turboHilightTC = new TweenConfig().floatProp("alpha",0).colorProp("color",Color.gray).setEaseType(EaseType.Linear).setDelay(0.7f);
		
		ListenForUpdate(Update);
	}
	
	private void Update() {
		if (mBlockades.Count>0) { // if there's blockades we should check if we have to put one down
			int i = mBlockades.Count;
			bool amIBlocked = false;
			for (int n=0; n<i; n++) {
				// Bounds are exclusive: a blockade from 10 to 20 blocks only while 10 < wishTimer
				// < 20.
				if (parentTile.town.wishTimer > mBlockades[n].start && parentTile.town.wishTimer < mBlockades[n].end) {
					amIBlocked = true;
				}
			}
			
			// The sprite and flag change only when the state flips, not on every frame.
			if (amIBlocked != isBlocked) {
				blockadeSprite.scale = amIBlocked ? 1 : 0;
				isBlocked = amIBlocked;
			}
		}
	}
	
	public override void Init() {
		// First we need to find out where there are roads or road-like things
		Tile[] neighbours = parentTile.neighbours;
		
		int connectedRoads = 0;
		int firstConnectedRoad = -1;
		int firstUnconnectedRoad = -1;
		
		for (int i=0; i<neighbours.Length; i++) {
			// A side counts as connected when the neighbour shows a road towards us and a truck
			// can pass in at least one direction.
			if (neighbours[i] != null && neighbours[i].HasVisibleRoad(i) && 
					(neighbours[i].IsDrivableFrom(parentTile) || parentTile.IsDrivableFrom(neighbours[i]))) {
	 			connectedRoads++;
				if (firstConnectedRoad<0) {
					firstConnectedRoad = i;
				}
			}
			else {
				if (firstUnconnectedRoad<0) {
					firstUnconnectedRoad = i;
				}
			}
		}
		
		// End and straight pieces rotate to the first connected side; e.g. a dead end joined only
		// on the east (1) turns 90 degrees.
		int sRotation = firstConnectedRoad;
		
		string types = "straight";
		
		if (connectedRoads==1) {
			types = "end";
		}
		else if (connectedRoads==2) {
			
			// If the two roads are opposite each other, it's a straight (regular roads only)
			int numberAround = neighbours.Length;
			
			// With four sides the opposite of side 1 is (1 + 2) % 4 = 3.
			int opposite = (firstConnectedRoad + numberAround/2)%numberAround;
			
			Tile t = neighbours[opposite];
			
			if (t == null || t.drivable == null || (!t.IsDrivableFrom(parentTile) && !parentTile.IsDrivableFrom(t))) {
				// a go-around
				
				// If first is 0 and last is connected
				if (firstConnectedRoad ==0 && neighbours[neighbours.Length-1] != null && neighbours[neighbours.Length-1].HasVisibleRoad(neighbours.Length-1) &&
						(neighbours[neighbours.Length-1].IsDrivableFrom(parentTile) || parentTile.IsDrivableFrom(neighbours[neighbours.Length-1]))) {
					firstConnectedRoad = neighbours.Length-1;
				}
				
				types = "turn";
				sRotation = firstConnectedRoad - 1;
			}
			
			
		}
		else if (connectedRoads==3) {
			types = "tjunction";
			// A T-junction is aligned to its open side; e.g. missing south (2) gives 1 × 90 = 90
			// degrees.
			sRotation = firstUnconnectedRoad -1;
		}
		else if (connectedRoads==4) {
			types = "crossing";
		}
		
		string spriteName = "road/road_" + World.city.environment.environmentString() + "_"+types;
		
		// Sometimes upon upgrading, we have to replace the old sprite
		if (sprite==null) {
			sprite = new FSprite(spriteName);
		} else {
			// The old sprite is taken off the stage before being renamed, so it isn't added twice
			// below.
			ICDMain.stageRoad.RemoveChild(sprite);
			sprite.SetElementByName(spriteName);
		}
		
		sprite.SetPosition(parentTile.GetPosition());
		ICDMain.stageRoad.AddChild(sprite);
		
		sprite.rotation = sRotation * 90;
		
		Dropper.DropSoft(sprite,Dropper.GetTileDelay(parentTile));
		string extraSpriteName = "";
		if (isDirectional && isTurbo) {
			extraSpriteName = "oneway-turbo";
		} else if (isDirectional) {
			extraSpriteName = "oneway";
		} else if (isTurbo) {
			extraSpriteName = "turbo";
			// A turbo road without a one-way direction always points south.
			direction = Tile.DIRECTION_SOUTH;
		}
		
		if (extraSpriteName != "") {
			extraSpriteName = "env/"+ World.city.environment.environmentString()+"/"+extraSpriteName;
			if (extraSprite==null) {
				extraSprite = new FSprite(extraSpriteName);
				extraSprite.SetPosition(parentTile.GetPosition());
				ICDMain.stageRoad.AddChild(extraSprite);
				
				Dropper.DropSoft(extraSprite,Dropper.GetTileDelay(parentTile));
			}
			// Markings face the opposite way from the sprite rotation, hence the extra 180.
			extraSprite.rotation = direction * 90 + 180;
		}
		
		if (isTurbo) {
			if (turboHilight == null) {
				// The fill art name is the marking name plus "-fill"; the truck handler is
				// subscribed only here, once per road.
				turboHilight = new FSprite(extraSpriteName+"-fill");
				turboHilight.SetPosition(parentTile.GetPosition());
				turboHilight.scale = 0;
				parentTile.truckDrivesOver += HilightTurbo;
				ICDMain.stageRoad.AddChild(turboHilight);
			}
			turboHilight.rotation = direction * 90 + 180;
		}
		
		// Ends count as straight along with straight pieces.
		isStraight = (types == "straight" || types == "end");
	}
	
	public void AddBlockade(int start, int end) {
		
		// Initialize the blockade if need be
		if (blockadeSprite == null) {
			blockadeSprite = new FSprite("road/blockade");
			parentTile.town.AddChild(blockadeSprite);
			blockadeSprite.SetPosition(parentTile.GetPosition());
			// Negative y as sort depth draws blockades lower on screen in front of higher ones.
			blockadeSprite.sortZ = -blockadeSprite.y;
			blockadeSprite.scale = 0;
		}
		
		mBlockades.Add(new Blockade(start, end));
	}
	
	public override bool WillBeBlocked()
	{
		// True once any blockade exists, whether or not its window is open now.
		return mBlockades.Count > 0;
	}
	
	private void HilightTurbo(Truck truck) {
		turboHilight.scale = 1;
		turboHilight.alpha = 1;
		turboHilight.color = Color.white;
		
		if (turboHilightTween != null) {
			Go.removeTween(turboHilightTween);
		}
		
		// After a 0.7 s delay the fill fades to transparent gray over 2 s, and the completion
		// handler then hides it.
		turboHilightTween = Go.to(turboHilight, 2, turboHilightTC);
		
		turboHilightTween.setOnCompleteHandler(HilightTurboEnd);
	}
	
	private void HilightTurboEnd(AbstractTween tween) {
		turboHilight.scale = 0;
	}
	
	public class Blockade {
		public int start;
		public int end;
		
		public Blockade(int start, int end) {
			this.start = start;
			this.end = end;
		}
	}
}
