using System;
using System.Collections.Generic;

/// <summary>
/// Places up to numTrucks trucks, cycling through spawn tiles, each waiting until its tile is free.
/// </summary>
public class Spawn : FNode
{
	public int spawnedTrucks;
	public Truck[] trucks;
	public int numTrucks = 1;

	private List<Tile> mSpawnTiles;
	
	private int mSpawnTileIndex = 0;
	
	public Spawn(List<Tile> spawnTiles) {
		
		mSpawnTiles = spawnTiles;
		// The city's truck count overrides the field's default of 1.
		numTrucks = World.city.truckCount;
		trucks = new Truck[numTrucks];
		
		// Trucks spawn on the spawn tiles in turn, each in its own lane.
		// We check every Update so that trucks can successively spawn upon leaving the spawn.
		
		ListenForUpdate(Update);
	}
	
	private void SpawnTruck(int lane) {
		// Sets up the trucks
		
		Tile spawnTile = mSpawnTiles[mSpawnTileIndex];
		
		Truck tempTruck = new Truck(this,spawnTile.town,spawnTile,lane);
		Tile[] path = {spawnTile};
		tempTruck.SetNewPath(path);
		
		spawnTile.town.AddChild(tempTruck);
		tempTruck.SetLane(numTrucks,lane);
		
		// Stored at spawnedTrucks, while the lane passed in is spawnedTrucks+1, so lanes run from
		// 1.
		trucks[spawnedTrucks] = tempTruck;
	}
	
	private void Update() {
		// A new truck appears only once the previous one has left this spawn tile.
		if (mSpawnTiles[mSpawnTileIndex].truck == null) {
			SpawnTruck(spawnedTrucks+1);
			
			spawnedTrucks++;
			
			mSpawnTileIndex++;
			
			if (mSpawnTileIndex==mSpawnTiles.Count) { // Spawning of trucks loops
				mSpawnTileIndex = 0;
			}
		}
		
		// Listening stops once all trucks exist, so no more are created.
		if (spawnedTrucks == numTrucks) {
			RemoveListenForUpdate();
		}
	}
}
