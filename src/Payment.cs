/*
 * A coin on one tile that gathers score from repeated spawns until the player collects it. Spawn
 * pops it in when inactive. AnimationComplete then either collects it at once, if the Magnet
 * upgrade is bought, or starts an endless bobbing loop. A touch inside a 128-pixel square around
 * it collects it, shows the summed score and resets the totals. The active setter keeps the shared
 * outstandingPayments count in step with the coins currently showing.
 */
using System;
using UnityEngine;

public class Payment : FSprite, FCapturedTouchableInterface, FSingleTouchableInterface
{
	/// <summary>
	/// Shared across all coins: raised when one becomes active and lowered when it is collected.
	/// </summary>
	public static int outstandingPayments = 0;
	private int mOurNumberOfPayments;
	
	private int mScore;
	private int mSpawns;
	private Rect mTouchRect;
	private bool mActive = false;
	
	private float mBeginY;
	
	private Tile parentTile;
	
	TweenConfig mPaymentTC;
	TweenConfig mContinuousTC;
	private Tween currentTween;
	
	public static float coinsPerIce = 1f;
	
	public Payment (Tile parentTile) : base("gui/coin_pickup")
	{
		this.parentTile = parentTile;
		
		mPaymentTC = new TweenConfig().
			floatProp("scaleX",1f).
			floatProp("scaleY",1f).
			setDelay(0.4f).
			setEaseType(EaseType.ElasticOut).
			onStart(AnimationStart).
			onComplete(AnimationComplete);
		
		mContinuousTC = new TweenConfig().
			floatProp("scaleX",1.2f).
			floatProp("scaleY",1.2f).
			floatProp("y",10,true).
			setEaseType(EaseType.CubicInOut).
			setIterations(-1, LoopType.PingPong);
		
		SetPosition(parentTile.GetPosition());
		mTouchRect = new Rect(-64,-64,128,128);
		sortZ = 3;
		Futile.touchManager.AddSingleTouchTarget(this);
		ICDMain.stagePickup.AddChild(this);
		// Kept so Spawn can undo the relative y drift left by the bobbing tween.
		mBeginY = y;
	}
	
	public void Spawn(int score) {
		if (!mActive) {
			parentTile.payment = this;
			isVisible = true;
			scale = 0;
			
			// A bobbing loop from an earlier spawn would otherwise keep changing scale and y over
			// the new pop-in.
			if (currentTween != null) {
				Go.removeTween(currentTween);
			}
			
			y = mBeginY;
			
			currentTween = Go.to(this, 0.4f, mPaymentTC);
			active = true;
		}
		
		// Runs on every spawn, even when the coin was already showing, and adds to the pending
		// score.
		MoveTruckAway();
		
		mScore += score;
		mSpawns++;
	}
	
	private void MoveTruckAway() {
		if (parentTile.truck != null && parentTile.truck.numTiles == 0) {
			for(int i=0; i<parentTile.neighbours.Length; i++) {
				// Neighbours are tried starting from the truck's heading; e.g. with heading 3, i =
				// 1 checks direction (1 + 3) % 4 = 0.
				int directionToConsider = (i + parentTile.truck.direction)%Tile.DIRECTIONS;
				if (parentTile.neighbours[directionToConsider] != null &&
					parentTile.neighbours[directionToConsider].drivable != null &&
					parentTile.neighbours[directionToConsider].IsDrivableFrom(parentTile)) {
					// A truck the player is dragging is left alone, but the search still stops at
					// the first drivable neighbour.
					if (!parentTile.truck.pathFinder.isDragging) {
						parentTile.truck.AppendPath(parentTile.neighbours[directionToConsider]);
					}
					break;
				}
			}
			return;
		}
	}
	
	public void AnimationStart(AbstractTween t) {
		ICDSoundPlayer.PlaySound("money_drop_2");
	}
	
	public void AnimationComplete(AbstractTween t) {
		if (Purchases.GetUpgrade(Purchases.Upgrades.Magnet).purchased) {
			Clicked();
		} else {
			currentTween = Go.to(this, 1f, mContinuousTC);
		}
	}
	
	public bool HandleSingleTouchBegan(FTouch touch)
	{
		Vector2 touchPos = GlobalToLocal(touch.position);
		
		// Claiming the touch only while active and visible means the Ended handler is only reached
		// for a showing coin.
		if (mActive && isVisible && mTouchRect.Contains(touchPos)) {
			return true;
		}
		
		return false;
	}
	
	public void HandleSingleTouchMoved(FTouch touch)
	{
	}
	
	public void HandleSingleTouchCanceled(FTouch touch)
	{
	}
	
	public void HandleSingleTouchEnded(FTouch touch)
	{
		Vector2 touchPos = GlobalToLocal(touch.position);
		
		// Active isn't rechecked here because Clicked guards on it.
		if (mTouchRect.Contains(touchPos)) {
			Clicked();
		}
	}
	
	private void Clicked() {
		if (active) {
			isVisible = false;
			active = false;
			
			ICDSoundPlayer.PlaySound("money_pickup_1");
			
			parentTile.town.world.main.gameIC.scorePopups.ShowScorePopup(mScore,container.LocalToScreen(GetPosition()));
			
			mScore = 0;
			mSpawns = 0;
		}
	}
	
	public bool active {
		get {return mActive;}
		set {
			if (mActive != value) {
				if (value) {
					mOurNumberOfPayments++;
					outstandingPayments++;
				} else {
					// Removes every activation this coin counted, so the shared total drops by
					// exactly what it added.
					outstandingPayments -=mOurNumberOfPayments;
					mOurNumberOfPayments=0;
				}
			}
			mActive = value;
		}
	}
}
