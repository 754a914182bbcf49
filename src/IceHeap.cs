/*
 * Tracks an energy value that drains over time and drives a melt indicator. On each unpaused
 * update, energy falls by elapsed time while no party is active and the heap is not frozen, and it
 * rises at a third of that rate while frozen. Freeze adds time to a countdown, and the static
 * endFreezeTime is applied once as an opening freeze. Inside the last GAME_END_SHAKE_TIME units,
 * the indicator shakes and a countdown sound plays. IsUsableIceIngame sums the registered
 * reporters' counts to see whether any ice type is both held and consumable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IceHeap : FNode {

	public const float GAME_END_SHAKE_TIME = 8f;
	
	public float energy;
	public static float endFreezeTime;
	public bool isFrozen;
	private float freezeTimer;
	private bool hasBeenFrozenAtBeginning = false;
	private float mStartEnergy = 10f;
	
	private MeltIndicator mIndicator;
	private Town mTown;
	
	private TweenConfig gameEndTC;
	private Tween gameEndTween;
	private IList<IIceReporter> reporters;
	
	public IceHeap(Town town, MeltIndicator indicator) {
		mTown = town;
		mIndicator = indicator;
		indicator.heap = this;
		
		gameEndTC = new TweenConfig().shake(Vector3.forward * 2.5f,ShakeType.Eulers, 1, false);
		reporters = new List<IIceReporter>();
		
		ListenForUpdate(Update);
	}

	public static float startEnergy = 10f;
	
	private void Update() {
		if(!ICDMain.isPaused)
		{
			if(!isFrozen && mTown.activeParties == 0) {
				energy -= Time.deltaTime;
			}
			
			if(isFrozen) {
				// Frozen energy regains a third of elapsed time, so 3 seconds frozen adds 1.
				energy += Time.deltaTime * 0.33f;
			}
			
			if(endFreezeTime > 0	&& !hasBeenFrozenAtBeginning)
			{
				Freeze(endFreezeTime);
				hasBeenFrozenAtBeginning = true;
			}
			
			if(freezeTimer > 0) {
				if(!isFrozen) {
					isFrozen=true;
					mIndicator.Freeze();
				}
				freezeTimer -= Time.deltaTime;
				// freezeTimer can end slightly negative, and a later Freeze adds onto that
				// remainder.
				if(freezeTimer < 0) {
					isFrozen = false;
					mIndicator.UnFreeze();
				}
			}
			
			// The shake starts once on entering the band between 0 and 8. Leaving the band in
			// either direction completes the shake and straightens the indicator.
			if( energy < GAME_END_SHAKE_TIME && energy > 0 && gameEndTween == null) {
				gameEndTween = Go.to(mIndicator.transform, 100f, gameEndTC);
				
				ICDSoundPlayer.PlaySound("countdown");
				
			} else if (energy > GAME_END_SHAKE_TIME && gameEndTween != null) {
				gameEndTween.complete();
				gameEndTween = null;
				mIndicator.transform.eulerAngles = Vector3.zero;
				
			} else if ( energy < 0 && gameEndTween != null ) {
				gameEndTween.complete();
				gameEndTween = null;
				mIndicator.transform.eulerAngles = Vector3.zero;
			}
		}
		
		// This runs even while paused, so the indicator keeps matching energy.
		mIndicator.visualFill = 1 - fill;
		
		
	}

	public void AddIceReporter(IIceReporter reporter){
		reporters.Add(reporter);
	}
	
	public void Freeze(float freezeTime) {
		freezeTimer += freezeTime;
	}
	
	public void SetEnergy( float energy ) {
		mStartEnergy = energy;
		this.energy = mStartEnergy;
	}


	public bool IsUsableIceIngame()
	{
		Ice.Type[] iceTypes = {Ice.Type.Ice1, Ice.Type.Ice2};
		int[] canConsumeCounts = new int[iceTypes.Length];
		int[] counts = new int[iceTypes.Length];

		for(int i = 0, j = reporters.Count; i < j; i++) {
			for(int n = 0, m = iceTypes.Length; n < m; n++) {
				canConsumeCounts[n] += reporters[i].CanConsumeIce(iceTypes[n]);
				counts[n] += reporters[i].GetIceAmount(iceTypes[n]);
			}
		}
		
		for(int i = 0; i < canConsumeCounts.Length; i++) {
			if(counts[i] > 0 && canConsumeCounts[i] > 0) {
				return true;
			}
		}

		return false;
	}

	public float fill {
		get {
			// Fill is energy divided by the value set through SetEnergy, clamped to 0–1. For
			// example, 4 of 10 gives 0.4, so the indicator is set to 0.6.
			return Mathf.Clamp01( energy / mStartEnergy );
		}
	}
}
