/*
 * Flashes a truck's sprite while it has turbo. A paused, endlessly looping ping-pong colour tween
 * is built once. Update reacts only when the truck's turbo level changes: it plays the tween at a
 * speed equal to the level, or pauses it and restores the default tint at level 0.
 */
using UnityEngine;

public class TurboEffect : FNode
{
	private Truck mTruck;

	private int mTurboLevel;

	private TweenConfig mTurboTC;
	private Tween mTurboTween;

	public TurboEffect(Truck truck)
	{
		mTruck = truck;

		mTurboTC = new TweenConfig().colorProp("color",Color.white).startPaused().setIterations(-1);
		mTurboTC.loopType = LoopType.PingPong;
		mTurboTween = Go.to(mTruck.truckSprite, .25f, mTurboTC);

		ListenForUpdate(Update);
	}
	
	void Update() {

		if(mTurboLevel != mTruck.turboLevel) {
			if(mTruck.turboLevel == 0) {
				mTurboTween.pause();
				mTruck.truckSprite.color = Futile.white;
			} else {
				if(mTurboLevel == 0) {
					mTurboTween.play();
				}
				
				mTurboTween.timeScale = mTruck.turboLevel;
			}
			mTurboLevel = mTruck.turboLevel;
		}
	}
}
