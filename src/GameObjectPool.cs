using UnityEngine;

/// <summary>
/// Pool that hands out stored objects in order, oldest first. It creates a new instance from the
/// prefab only when the pool is empty.
/// </summary>
public class GameObjectPool : ObjectPool <GameObject>
{
	private GameObject mPrefab;

	//Passing in the constructor is a nice way of keeping with the model of just always requiring the base class
	public GameObjectPool( GameObject prefab )
	{
		mPrefab = prefab;
	}

	override public GameObject GetObject()
	{
		if( mObjects.Count > 0 )
		{
			GameObject result = mObjects[ 0 ];
			mObjects.RemoveAt( 0 );
			return result;
		}
		else
		{
			//We don't have what we need, so instantiate a new one of the prefab
			GameObject result = (GameObject)Object.Instantiate( mPrefab );
			return result;
		}
	}
}
