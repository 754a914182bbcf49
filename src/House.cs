/*
 * Models a house that asks for ice and takes deliveries from trucks. In the Nothing state it moves
 * its WishTimer along the wish list and spawns the next wish once that wish's time has passed,
 * which moves it to HasWish. There the wish cloud shows and the waiting time is tracked until
 * WantsTruck accepts a truck. WaitingForInteraction goes straight to Busy, and Busy_ExitState
 * takes the ice and pays coins. A party wish starts a timed party that keeps the house in HasWish
 * across deliveries until its countdown runs out. The static busyHouses and repeatWishBlink are
 * shared by all houses and reset whenever any house is constructed.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public class House : Building, IIceReporter
{
	
	// Constant variables.
	public const float PARTY_CHANCE = 1.0f;
/// <summary>
/// Later idle delays are IDLE_MIN_TIME plus a random share of IDLE_VARIABLE_TIME, so the idle
/// animation replays every 20 to 50 seconds.
/// </summary>
private const float IDLE_MIN_TIME = 20.0f;
private const float IDLE_VARIABLE_TIME = 30.0f;
/// <summary>
/// Seconds between repeated pulses of an unanswered wish cloud while repeatWishBlink is set.
/// </summary>
public const float WISH_REPEAT_BLINK_TIME = 5.0f;

	// Static variables.
	public static bool repeatWishBlink = false;
	/// <summary>
	/// Shared across every house: Busy_EnterState increments it and Busy_ExitState decrements it.
	/// </summary>
	public static int busyHouses = 0;

	
	// Static collections.
	public static Dictionary<int, string> gidToHouseMap = new Dictionary<int, string>()
	{
		{ 17, "generic1" }, { 18, "generic2" }, { 19, "generic3" },
		{ 25, "urban1" }, { 26, "urban2" }, { 27, "urban3" }, { 28, "urban4" },
		{ 33, "forest1" }, { 34, "forest2" }, { 35, "forest3" }, { 36, "forest4" },
		{ 41, "desert1" }, { 42, "desert2" }, { 43, "desert3" }, { 44, "desert4" },
	};
	
	/// <summary>
	/// Per-style {x, y} pixel offsets added to the default shadow position in SetShadowPosition;
	/// styles not listed get no offset.
	/// </summary>
	public static Dictionary<string, int[]> shadowOffsets = new Dictionary<string, int[]>()
	{	
		{ "generic2", new int[] { -23, 5 } },
		{ "generic3", new int[] { -9, 0 } },
		{ "urban1", new int[] { -9, 0 } },
		{ "urban2", new int[] { 0, 24 } },
		{ "urban3", new int[] { 0, 17 } },
		{ "forest1", new int[] { -6, 34 } },
		{ "forest2", new int[] { -4, 0 } },
		{ "forest3", new int[] { -7, 8 } },
		{ "forest4", new int[] { 0, 8 } },
		{ "desert2", new int[] { 0, 6 } },
		{ "desert4", new int[] { 0, 40 } }

	};
	
	/// <summary>
	/// Overrides only scaleX of the shadow, so a listed style gets a wider shadow without a taller
	/// one.
	/// </summary>
	public static Dictionary<string, float> shadowScales = new Dictionary<string, float>()
	{
		{ "desert3", 2.0f }

	};
	
	/// <summary>
	/// Per-style {x, y} offsets added to the house sprite position in SetHousePosition.
	/// </summary>
	public static Dictionary<string, int[]> houseOffsets = new Dictionary<string, int[]>()
	{
		{ "desert3", new int[] { 64, 0 } }
	};

	// Member variables.
	public Payment payment; // Payment prefab.
	/// <summary>
	/// Wishes in the order Nothing_Update spawns them. wishIndex is the next one not yet spawned.
	/// </summary>
	protected List<Wish> wishList;
	protected int wishIndex = 0;
	/// <summary>
	/// Wish being shown or served. Nothing_EnterState sets it back to null.
	/// </summary>
	protected Wish mCurrentWish;
	protected WishTimer mWishTimer;
	/// <summary>
	/// One tween config scales the wish cloud up to 1 with an elastic ease. It serves both the
	/// pop-in and the repeat blinks.
	/// </summary>
	protected TweenConfig _wishTC;
	
	
	
	
	// Sprites.
	private GSpineSprite houseSprite;
	private FSprite shadow; // House shadow.
	private FContainer wishContainer; // Wish container.
	private FSprite wishSprite; // Wish sprite.
	
	// Handle spawning and resetting party mode water balloons.
	private float partyTimer = 0;
	/// <summary>
	/// Replaced by the wish data in BeginParty.
	/// </summary>
	private float partyTime = 20; // Default time.
	/// <summary>
	/// The party countdown in UpdateTimerPercentage advances only once this is above zero.
	/// </summary>
	private int partyDeliveriesStarted = 0;
	
	// Wish timer.
	private float waitTimer = 0;
	/// <summary>
	/// Number of blink pulses already played for the current wish.
	/// </summary>
	private int blinks = 0;
	
	
	/// <summary>
	/// Seconds since the idle animation last played.
	/// </summary>
	private float mPlayIdleTimer;
	/// <summary>
	/// Delay before the next idle animation.
	/// </summary>
	private float mPlayIdleTime;

	private FSprite mTimerBackground;
	private FRadialWipeSprite mTimerSprite;
	
	private FSprite mLeftBalloons;
	private FSprite mRightBalloons;

	private FAlwaysKeepUnityParticleSystem mUnityParticleSystem;

	private Nommer nommer;

	
	// Constructor.
	public House(Tile tile, int gid) : base(tile)
	{
		// Payment prefab.
		payment = new Payment(tile.neighbours[Tile.DIRECTION_SOUTH]);
		payment.isVisible = false;
		
		
		// Building any house clears these shared values for all houses.
		busyHouses = 0;
		repeatWishBlink = false;
		wishList = new List<Wish>();
		
		mWishTimer = new WishTimer(tile.town);
		
		
		

	shadow = new FSprite("env/" + World.city.environment.environmentString() + "/shadow"); // House shadow.
		houseSprite = new GSpineSprite(gidToHouseMap [gid]); // House sprite.
		
		// The first idle delay has no IDLE_MIN_TIME added, so it falls between 0 and 30 seconds.
		mPlayIdleTime = UnityEngine.Random.value * IDLE_VARIABLE_TIME;

		// Wish config.
		_wishTC = new TweenConfig().floatProp("scale", 1.0f).setEaseType(EaseType.ElasticOut);

		Vector2 wishSpriteOffset = new Vector2(0.0f, 60.0f);

		// Handle wish container.
		wishContainer = new FContainer();
		FSprite tempSprite1 = new FSprite("gui/ordercloud");
		wishSprite = new FSprite("ice_head_" + Ice.Type.Ice1.colorString());
		wishSprite.SetPosition(0.0f, 2.0f);

		wishContainer.AddChild(tempSprite1);
		wishContainer.AddChild(wishSprite);
		// The cloud starts collapsed; Nothing_ExitState pops it open when a wish arrives.
		wishContainer.scale = 0.0f;
		wishContainer.SetPosition(GetPosition() + wishContainer.GetPosition() + wishSpriteOffset);
		
		// Progress sprite.
		mProgressSprite.SetPosition(GetPosition() + mProgressSprite.GetPosition() + wishSpriteOffset);
		
		// Set house shadow position.
		SetShadowPosition (gidToHouseMap [gid]);

		// Set house position.
		SetHousePosition(gidToHouseMap [gid]);
		
		// Uses the same negated-y sort key as the nommer set further down.
		houseSprite.sortZ = -GetPosition().y;

		

		// Dropper.
		float tileDelay = Dropper.GetTileDelay (tile, 0.2f);
		// The house drops in after a delay based on its tile, and the shadow tween reuses that
		// delay so both appear together.
		Dropper.DropHard(houseSprite, tileDelay);
		
		// Tween houses shadows.
		Vector2 originalShadowScale = new Vector2 (shadow.scaleX, shadow.scaleY);
		// The shadow starts at zero size and grows back to the scale read just above. That scale
		// already includes any shadowScales override, so desert3 grows to a width of 2.
		shadow.scaleX = 0.0f;
		shadow.scaleY = 0.0f;
		Go.to (shadow, 1.0f, new TweenConfig().floatProp("scaleX", originalShadowScale.x)
		                                      .floatProp("scaleY", originalShadowScale.y)
		                                      .setEaseType(EaseType.CubicIn)
		                                      .setDelay(tileDelay));


		// Listen to ice reporter.
		tile.town.iceHeap.AddIceReporter(this);

		// Party timers.
        mTimerBackground = new FSprite("gui/party_timer");
		mTimerSprite = new FRadialWipeSprite("gui/party_timer_fill", false, 0.0f, 1.0f);
		
		// The party timer sits at the same offset above the house as the wish cloud.
		mTimerBackground.SetPosition(GetPosition() + mTimerBackground.GetPosition() + wishSpriteOffset);
		mTimerSprite.SetPosition(GetPosition() + mTimerSprite.GetPosition() + wishSpriteOffset);
		
		mUnityParticleSystem = new FAlwaysKeepUnityParticleSystem(tile.town.world.main.partyParticleGO, true);

		
		nommer = new Nommer(this);
		// The nommer sits 0.8 of a tile above the house position.
		nommer.SetPosition(GetPosition() + Vector2.up * Tile.TILE_SIZE * 0.8f);
		nommer.sortZ = -GetPosition().y;
		
		mLeftBalloons = new FSprite("party_balloons");
		mRightBalloons = new FSprite("party_balloons");
		
		// The balloons are children of houseSprite (added below), so these positions are relative
		// to it: ±57.6 across and 19.2 down.
		float balloonsOffsetX = 57.6f;
		
		mLeftBalloons.anchorY = 0.0f;
		mLeftBalloons.sortZ = -mLeftBalloons.GetPosition().y;
		mRightBalloons.anchorY = 0.0f;
		mRightBalloons.sortZ = -mRightBalloons.GetPosition().y;
		
		mLeftBalloons.SetPosition(new Vector2(-balloonsOffsetX, -19.2f));
		mRightBalloons.SetPosition(new Vector2(+balloonsOffsetX, -19.2f));
		
		// This callback both redraws the fill and advances partyTimer, so the party countdown only
		// moves while this sprite receives updates.
		mTimerSprite.ListenForUpdate(UpdateTimerPercentage);
	
		// Party visuals start at scale 0, and the screen effect is deactivated.
		HideParty();

		// Add house to town container.
		tile.town.AddChild(houseSprite);
		tile.town.AddChild(nommer);
		
		houseSprite.AddChild(mLeftBalloons);
		houseSprite.AddChild(mRightBalloons);
		
		
		// Party timers.
		ICDMain.stageOverlay.AddChild(mTimerBackground);
		ICDMain.stageOverlay.AddChild(mTimerSprite);
		
		// And add the wish container and sprite (the thing
        // that goes over the house head).
		ICDMain.stageOverlay.AddChild(wishContainer);
		
		AddChild(mUnityParticleSystem);
		
		// Add the shadow to the other shadows.
		ICDMain.stageTrail.AddChild(shadow);
		
		

		ICDMain.stageOverlay.AddChild(mWishTimer);
		
		ICDMain.stageOverlay.AddChild(mProgressSprite);
		
		// BeginParty and EndParty on any house in this town raise this event, so every subscribed
		// house may play its completed animation.
		tile.town.makeHousesHappy += PlayHappy;

        // Starting in Nothing lets Nothing_Update begin checking the wish list.
        currentState = BuildingState.Nothing;
	}
	
	

	
	/// <summary>
	/// Places the shadow 51.2 below the building position plus the style offset. For example,
	/// generic2 ends up at (-23, -46.2) relative to the position. It also applies any width
	/// override.
	/// </summary>
	public void SetShadowPosition(string h)
	{
		Vector2 shadowOffset = Vector2.zero;
		
		if (shadowOffsets.ContainsKey(h))
		{
			shadowOffset.x = shadowOffsets [h][0];
			shadowOffset.y = shadowOffsets [h][1];
		}
		if (shadowScales.ContainsKey(h))
		{
			shadow.scaleX = shadowScales[h];
		}
		
		shadow.SetPosition(GetPosition() + new Vector2(0.0f, -51.2f) + shadowOffset);
	}
	
	/// <summary>
	/// Places the house sprite 67.84 below the building position. desert3 is also shifted 64 to the
	/// right.
	/// </summary>
	public void SetHousePosition(string h)
	{
		Vector2 houseOffset = Vector2.zero;
		
		if (houseOffsets.ContainsKey(h))
		{
			houseOffset.x = houseOffsets [h][0];
			houseOffset.y = houseOffsets [h][1];
		}
		
		houseSprite.SetPosition(GetPosition() + new Vector2(0.0f, -67.84f) + houseOffset);
	}

	// Set wish spawn list.
	public void SetSpawnList(List<Wish> givenWishes)
	{
		// Swaps the list by reference and leaves wishIndex as it is.
		wishList = givenWishes;
	}
	
	// Add to wish list.
	public void AddToSpawnList(Wish givenWish)
	{
		wishList.Add(givenWish);
	}

	protected override void InitProgressSprite()
	{
		mProgressSprite = new FWipeSprite("gui/ordercloud_filled");
	}
	
	

	/// <summary>
	/// A delivery keeps the house busy for the truck's unload duration.
	/// </summary>
	protected override float GetBusyDuration()
	{
		return Truck.unloadDuration;
	}
	
	
	/// <summary>
	/// A party delivery adds half of coinsPerIce per ice in the truck to the score, truncated; with
	/// coinsPerIce 5 and 3 ice, 7.5 becomes 7. The house stays in HasWish while partyTimer is
	/// within partyTime, otherwise it ends the party. Normal wishes return to Nothing.
	/// </summary>
	protected override Building.BuildingState GetNextStateWhenTruckIsDone()
	{
		if (mCurrentWish.wishType == Wish.Type.Party)
		{
			// Start play.
			ICDSoundPlayer.PlaySound("party_ice_delivery");
			
			// Water balloon deliver score.
			parentTile.town.score += (int)(Payment.coinsPerIce * mTruck.GetIceAmount() / 2.0f);
			
			// Check if necessary (party time?) to keep in house mode for party mode.
			if (partyTimer <= partyTime)
			{
				return BuildingState.HasWish;
			}
			else
			{
				EndParty();
				
				return BuildingState.Nothing;
			}
		}
		else
		{
			return Building.BuildingState.Nothing;
		}
	}
	
	
	// Start a new party.
	private void BeginParty()
	{
		// Party length comes from the wish data, truncated to whole seconds.
		partyTime = (int)mCurrentWish.data;

		// Paired with the decrement in EndParty.
		parentTile.town.activeParties++;
		
		partyTimer = 0;

		partyDeliveriesStarted = 0;


		

		
		mTimerBackground.scale = 1.0f;
		mTimerSprite.scale = 1.0f;
		
		mLeftBalloons.scale = 1.0f;
		mRightBalloons.scale = 1.0f;
		
		// Start party particles.
		mUnityParticleSystem.particleSystem.Play();
		
		parentTile.town.world.main.gameIC.partyScreenEffect.Activate();
		
		// Play sound for party start.
		ICDSoundPlayer.PlaySound("party_start");
		
		// Make houses happy.
		mParentTile.town.makeHousesHappy(this);
		
		// The town wish timer stays paused through the party; Nothing_EnterState resumes it when
		// the party wish is cleared.
		parentTile.town.isWishTimerPaused = true;
	}
	
	// End a party.
	private void EndParty()
	{
		parentTile.town.activeParties--;
		
		mParentTile.town.makeHousesHappy(this);
		
		HideParty();
	}
	
	private void HideParty()
	{
		mTimerBackground.scale = 0.0f;
		mTimerSprite.scale = 0.0f;
		
		mLeftBalloons.scale = 0.0f;
		mRightBalloons.scale = 0.0f;
		
		parentTile.town.world.main.gameIC.partyScreenEffect.Deactivate();
	}
	
	public void PlayHappy(House h)
	{
		if (h != null || this != h)
		{
			if (houseSprite.DoesContainAnimation("delivery_completed") == true)
			{
				houseSprite.Play("delivery_completed");
			}
		}
	}
	
	/// <summary>
	/// A truck is accepted only when all of these hold: a wish is active, the ice heap has energy,
	/// the house is in HasWish, and the truck carries at least one ice of the wished type. Normal
	/// wishes also need areNormalWishesEnabled.
	/// </summary>
	public override bool WantsTruck(Truck truck)
	{

		if (mCurrentWish != null && parentTile.town.iceHeap.energy > 0)
		{
				if (mCurrentWish.wishType == Wish.Type.Normal && parentTile.town.areNormalWishesEnabled && currentState.Equals(BuildingState.HasWish))
			{
				if (truck.HasIce(mCurrentWish.iceType, 1))
				{
					return true;
				}
			}
			else if (mCurrentWish.wishType == Wish.Type.Party && currentState.Equals(BuildingState.HasWish))
			{
				if (truck.HasIce(mCurrentWish.iceType, 1))
				{
					return true;
				}
			}
		}
	
		return false;
	}
	
	// Update.
	private void UpdateTimerPercentage()
	{
		// The fill shows the share of the party left; with partyTime 20 and partyTimer 5 it is
		// 0.75.
		mTimerSprite.percentage = 1.0f - partyTimer / partyTime;
		
		if (partyDeliveriesStarted > 0)
		{
			partyTimer += Time.deltaTime;
		}
	}
	
	public int GetIceAmount(Ice.Type iceType)
	{
		return 0;
	}

	/// <summary>
	/// Returns 1 when the current wish is for this ice type and is a party wish or normal wishes
	/// are enabled, otherwise 0.
	/// </summary>
	public int CanConsumeIce(Ice.Type iceType)
	{
		if (mCurrentWish != null && mCurrentWish.iceType == iceType)
		{
			if (mCurrentWish.wishType == Wish.Type.Party || parentTile.town.areNormalWishesEnabled)
			{
				return 1;
			}
		}
		
		return 0;
	}

	protected override void Nothing_EnterState()
	{
		// A party wish ending here resumes the town wish timer paused in BeginParty.
		if (mCurrentWish != null && mCurrentWish.wishType == Wish.Type.Party)
		{
			parentTile.town.isWishTimerPaused = false;
		}

		// Nom noms!
		if (mCurrentWish != null && houseSprite.DoesContainAnimation("delivery_completed") == true)
		{
			houseSprite.Play("delivery_completed");
			
			// Nom noms!
			if (UnityEngine.Random.value <= 0.2f)
			{
				ICDSoundPlayer.PlaySound("nomnom" + UnityEngine.Random.Range(1, 5));
			}

			mPlayIdleTimer = 0;	
		}

		// The cloud collapses and the wish is dropped, so the next spawn starts from a clean
		// state.
		wishContainer.scale = 0.0f;
		mCurrentWish = null;
	}
	
	protected override void Nothing_Update()
	{
		// At most one wish spawns per frame, and each is compared with the timer after it has been
		// wrapped to the level length.
		if (wishList != null)
		{
			// Reset index if we wrapped back to the beginning of the
			// level when checking for spawning wishes.
			if (mWishTimer.Wraps())
			{
				// After a wrap the list starts again from its first wish.
				wishIndex = 0;
			}
			
			// Check to see if we've passed a wish threshold.
			if ((wishIndex < wishList.Count) && (mWishTimer.timer > wishList[wishIndex].time))
			{
				// Advance to the latest wish.
				wishIndex++;
				
				// Spawn the actual wish.
				SpawnWish(wishList[wishIndex - 1]);
			}
		}
		
		// Play healthy idle animation.
		if (mPlayIdleTimer > mPlayIdleTime)
		{
			houseSprite.Play("idle");
			// The next idle comes IDLE_MIN_TIME plus a random share of IDLE_VARIABLE_TIME seconds
			// later.
			mPlayIdleTime = IDLE_MIN_TIME + UnityEngine.Random.value * IDLE_VARIABLE_TIME;
			mPlayIdleTimer = 0;
		}
		
		mPlayIdleTimer += Time.deltaTime;
	}
	
	// Spawn wish.
	public void SpawnWish(Wish wish)
	{
		mCurrentWish = wish;
		// mCurrentWish is set before the state change because the Nothing exit and HasWish enter
		// handlers read it.
		currentState = BuildingState.HasWish;
	}
	
	protected override void Nothing_ExitState()
	{
		// Cloud display changes to reflect wish color.
		
		wishSprite.SetElementByName("gui/order_" + mCurrentWish.iceType.colorString());
		// The cloud icon switches to the wished ice colour, then grows from scale 0 to 1 over half
		// a second.
		wishContainer.isVisible = true;
		wishContainer.scale = 0.0f;
		Go.to(wishContainer, 0.5f, _wishTC);
		
		if (mCurrentWish.wishType == Wish.Type.Party)
		{
			// Start party.
			BeginParty();
		}

	}

	
	protected override void HasWish_EnterState()
	{
		// Lets the town listener, if any, react to each new wish.
		if (parentTile.town.wishSpawned != null)
		{
			parentTile.town.wishSpawned(mCurrentWish);
		}
		

		
		// Wish timer.
		waitTimer = 0;
		blinks = 0;
	}
	
	protected override void HasWish_Update()
	{
		if (mCurrentWish.wishType != Wish.Type.Party || parentTile.town.iceHeap.energy < 0)
		{
			// This hides the cloud when normal wishes are disabled or the ice heap has no energy.
			wishContainer.isVisible = parentTile.town.areNormalWishesEnabled && parentTile.town.iceHeap.energy > 0;
		}
		
		if (mCurrentWish.wishType == Wish.Type.Party)
		{
			// Check to see if party timer ran out.
			if (partyTimer > partyTime)
			{
				// A party that times out while waiting for a truck ends here rather than after a
				// delivery.
				EndParty();
				currentState = BuildingState.Nothing;
			}
		}
		
		
		// Update wish timer.
		waitTimer += Time.deltaTime;
		
		// longestWait keeps the highest wait across all houses in the town, counted only while
		// there is energy.
		if (waitTimer > mParentTile.town.longestWait && parentTile.town.iceHeap.energy > 0)
		{
			mParentTile.town.longestWait = waitTimer;
		}
		
		// blinks is checked against ceil(waitTimer / 5). At waitTimer 5.1 the target is 2, so
		// blinks rises from 0 to 2 over two frames. The next pulse comes once waitTimer passes 10.
		if (repeatWishBlink && waitTimer > WISH_REPEAT_BLINK_TIME && Mathf.CeilToInt(waitTimer / WISH_REPEAT_BLINK_TIME) > blinks)
		{
			
			// The cloud drops to 0.8, and the elastic tween springs it back to 1 as a pulse.
			wishContainer.scale = 0.8f;
			Go.to(wishContainer, 0.5f, _wishTC);
			blinks ++;
		}
		
		
	}
	
	protected override void HasWish_ExitState()
	{
	}
	
	protected override void WaitingForInteraction_EnterState()
	{
		// Moves straight to Busy, so a house never stays in WaitingForInteraction.
		currentState = BuildingState.Busy;
	}

	protected override void Busy_EnterState()
	{
		busyHouses ++;
		
		if (mCurrentWish.wishType == Wish.Type.Party)
		{
			// The first delivery of a party starts its countdown.
			partyDeliveriesStarted++;
		}
		
		base.Busy_EnterState();
	}
	
	protected override void Busy_Update ()
	{
		base.Busy_Update ();
	}

	protected override void Busy_ExitState()
	{
		// Paired with the increment in Busy_EnterState.
		busyHouses --;
		
		// Update "delivered" ice count.
		parentTile.town.iceDelivered ++;
		
		// Check to see if it was a normal or party delivery.
		if (mCurrentWish.wishType == Wish.Type.Normal)
		{
			// Consume Ice
			mTruck.RemoveIce(1);

			// A normal wish takes one ice and pays coinsPerIce. A party wish takes all the truck's
			// ice; its score is given in GetNextStateWhenTruckIsDone.
			payment.Spawn((int)Payment.coinsPerIce);
		}
		else if (mCurrentWish.wishType == Wish.Type.Party)
		{
			// Consume one ice for all the ice in the truck.
			mTruck.RemoveAllIce();
		}
		
		// Every finished delivery plays the nom effect, whatever the wish type.
		nommer.Nom (Nommer.noms);
		
		base.Busy_ExitState();
	}
}
