/// <summary>
/// Wish timer.
/// </summary>
public class WishTimer : FNode
{
	// Speed of the wish timer.
	public static float speed = 1.0f;
	
	/// <summary>
	/// This advances by the change in town.wishTimer each frame, so pausing the town timer pauses
	/// this too.
	/// </summary>
	public float timer;
	public float mOldTownTimer;
	private Town mTown;
	
	public WishTimer(Town town)
	{
		mTown = town;
		
		timer = 0.0f;
		mOldTownTimer = 0.0f;
		
		ListenForUpdate(Update);
	}
	
	/// <summary>
	/// Figure out if the timer wraps back around.
	/// </summary>
	/// <returns></returns>
	public bool Wraps()
	{
		// Subtracting keeps the overshoot. With a length of 60, a timer of 60.5 becomes 0.5.
		if (timer > mTown.levelLength)
		{
			timer -= mTown.levelLength;
			return true;
		}
		
		return false;
	}
	
	// Update timer.
	private void Update()
	{
		timer += mTown.wishTimer - mOldTownTimer;
		mOldTownTimer = mTown.wishTimer;
	}
}
