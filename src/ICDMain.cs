/*
 * Sets up the game scene for a level. Start configures the tween library and sizes Futile's
 * resolution and origin from the city width, city offset and screen. It then loads atlases, Spine
 * skeletons and sounds, creates seven static stages in draw order, and finally builds the World.
 * UnLoad is registered as the loading screen's callback, so it can only be reached after Start. It
 * clears layers that use the atlas, removes and nulls the stages, and unloads the assets Start
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class ICDMain : MonoBehaviour
{
	public static FStage stageBackground;
	public static FStage stageRoad;
	public static FStage stageTrail;
	public static FStage stagePickup;
	public static FStage stageObjects;
	public static FStage stageOverlay;
	public static FStage stageDebug;
	public static bool isPaused;

	public GameInterfaceController gameIC;
	public GameObject partyParticleGO;
	
	public Shader shader;
	
	public static ICDMain instance = null;
	private GSpineSprite testTruckSprite;
	
	void Start () {

		instance = this;

		Go.defaultEaseType = EaseType.Linear;
		Go.duplicatePropertyRule = DuplicatePropertyRuleType.RemoveRunningProperty;
		
		// circumventing blackbars
		float hPixelsOffScreen = 100 * (Screen.height/1280f);
		// The trimmed width is scaled to a 1280-pixel-tall reference. On a 720×1280 screen, 100
		// pixels are dropped, leaving 620.
		float screenWidth = Screen.width - hPixelsOffScreen;
		
		float fWidth = (World.city.width+0.5f);
		float fHeight = Screen.height / screenWidth;
		// The resolution level is 128 units per city column, plus half a column, times the
		// height-to-usable-width ratio. A 5-wide city on 720×1280 gives 128*5.5*(1280/620) ≈ 1453.
		float fDimensions = 128*fWidth*fHeight;

		// Get aspect ratio to determine device type
		float screenAspect = (float)Screen.height/(float)Screen.width;

		// Hack to make it fit on iPad - Futile didn't calculate it properly, we get a buffer of info behind the layout to the right of it (cut off)
		if (screenAspect < 1.34f) {
			Debug.Log("We seem to run on an iPad, zoom out a little bit");
			// A 1024×768 ratio of about 1.333 falls under the 1.34 cutoff, so the resolution level
			// grows by a fifth.
			fDimensions *= 1.2f;
		}

		FutileParams futileParams = new FutileParams(false, false, true, false);
		futileParams.AddResolutionLevel(fDimensions, 1, 1, string.Empty);
		
		float fScreenOffset = hPixelsOffScreen / Screen.width / 2;
		float fRemainingToMatchRoad = (1-fScreenOffset*2);
		float fScreenWidthPerPart = fRemainingToMatchRoad / fWidth;
		float fDist = fScreenWidthPerPart * World.city.offsetX / 2;
		// The origin moves left by the off-screen fraction and by half the city's offsetX measured
		// in column widths. On 720×1280 with a 5-wide city and offsetX 1, the x origin is 0.5 -
		// 0.069 - 0.078 ≈ 0.353.
		futileParams.origin =  new Vector2(0.5f - fScreenOffset - fDist, 0.5f);
		
		// Mid grey is the default tint; TurboEffect restores truck sprites to this value when
		// turbo ends.
		Futile.white  = new Color(.5f, .5f, .5f);
		Futile.instance.Init(futileParams);
		
		Futile.atlasManager.LoadAtlas("atlas/Textures");
		Futile.atlasManager.LoadImage("background/background_"+World.city.environment.environmentString());
		
		FShader basic = FShader.CreateShader ("Basic double", shader);
		FShader.defaultShader = basic;

		// Preload sprites
		GSpineManager.LoadSpine("truck_left", "Spine/truck_left");
		GSpineManager.LoadSpine("truck_down", "Spine/truck_down");
		GSpineManager.LoadSpine("truck_up", "Spine/truck_up");
		GSpineManager.LoadSpine("depot", "Spine/depot");
		GSpineManager.LoadSpine("chest", "Spine/chest");
		// Every house skeleton listed in House.gidToHouseMap is loaded under its own name from the
		// Spine folder.
		foreach(KeyValuePair<int, string> kvp in House.gidToHouseMap) {
			GSpineManager.LoadSpine(kvp.Value, "Spine/"+kvp.Value);
		}
		
		stageBackground = new FStage("background");
		stageRoad = new FStage("road");
		stageTrail = new FStage("trail");
		stagePickup = new FStage("pickup");
		stageObjects = new FStage("objects");
		// Only the objects stage sorts its children by sortZ.
		stageObjects.shouldSortByZ = true;
		stageOverlay = new FStage("overlay");
		stageDebug = new FStage("debug");
		
		FSprite background = new FSprite("background/background_"+World.city.environment.environmentString());
		stageBackground.AddChild(background);
		
		background.scaleX = 2.4f;
		background.scaleY = 2f;
		
		Futile.instance.camera.transparencySortMode = TransparencySortMode.Orthographic;

		// Stages are added in the order they draw, from background at the bottom up to debug.
		Futile.AddStage(stageBackground);
		Futile.AddStage(stageRoad);
		Futile.AddStage(stageTrail);
		Futile.AddStage(stagePickup);
		Futile.AddStage(stageObjects);
		Futile.AddStage(stageOverlay);
		Futile.AddStage(stageDebug);


		// Preload sounds			
		FSoundManager.PreloadSound(World.city.environment.environmentString());
		FSoundManager.PreloadSound("level_end");
		FSoundManager.PreloadSound("party_start");
		FSoundManager.PreloadSound("party_ice_delivery");

		FSoundManager.PreloadSound("money_drop_1");
		FSoundManager.PreloadSound("money_drop_2");
		FSoundManager.PreloadSound("money_pickup_1");
		FSoundManager.PreloadSound("truck_loaded");
		FSoundManager.PreloadSound("truck_start");
		FSoundManager.PreloadSound("pickup_fillup");
		FSoundManager.PreloadSound("pickup_freeze");
		FSoundManager.PreloadSound("pickup_turbo");
		FSoundManager.PreloadSound("nomnom1");
		FSoundManager.PreloadSound("nomnom2");
		FSoundManager.PreloadSound("nomnom3");
		FSoundManager.PreloadSound("nomnom4");
		FSoundManager.PreloadSound("countdown");
		FSoundManager.PreloadSound("honk");
		FSoundManager.PreloadSound("teleport");

		// The stored sfx setting defaults to 1; any positive value gives full volume, otherwise
		// sound is silent.
		ICDSoundPlayer.volume = PlayerPrefs.GetInt("sfx", 1) > 0 ? 1 : 0;
		FSoundManager.isMuted = false;
		
		if(Debug.isDebugBuild) {
			FDebugFrameRateGraph fps = new FDebugFrameRateGraph();
			stageDebug.AddChild(fps);
			// The frame rate graph sits near the bottom-left, shifted by the same fDist fraction
			// as the origin plus 64 units.
			stageDebug.x = -Futile.screen.halfWidth + fDist*Futile.screen.width + 64;
			stageDebug.y = -Futile.screen.halfHeight;
		}

		Futile.instance.camera.depth = 50;

		// Exclude the NGUI and loading screen layers from the Futile camera
		Futile.instance.camera.cullingMask &= ~(1 << (LayerMask.NameToLayer("NGUI") & 31)) ;
		Futile.instance.camera.cullingMask &= ~(1 << (LayerMask.NameToLayer("LoadingScreen") & 31)) ;

		stageObjects.AddChild(new FocusStealer());

		// World is created only after all stages and assets exist.
		LoadingScreenController.instance.callback = UnLoad;
		new World(this);

	}

	void OnGUI() {
	}

	void UnLoad () {
		instance = null;

		FAtlas atlas = Futile.atlasManager.GetAtlasWithName("atlas/Textures");

		Debug.Log("atlas: "+atlas);
		Debug.Log("instance: "+Futile.instance);

		// Layers that use the atlas are cleared before the stages are removed and the atlas is
		// unloaded.
		Futile.instance.ClearLayersThatUseAtlas( atlas );

		Futile.RemoveStage(stageBackground);
		Futile.RemoveStage(stageRoad);
		Futile.RemoveStage(stageTrail);
		Futile.RemoveStage(stagePickup);
		Futile.RemoveStage(stageObjects);
		Futile.RemoveStage(stageOverlay);
		Futile.RemoveStage(stageDebug);

		// Unload texture atlas
		Futile.atlasManager.UnloadAtlas("atlas/Textures");
		// The background name is rebuilt from the current environment, so World.city must still
		// hold the environment that Start loaded.
		Futile.atlasManager.UnloadImage("background/background_"+World.city.environment.environmentString());
		FSoundManager.UnloadAllSoundsAndMusic();

		stageBackground = null;
		stageRoad = null;
		stageTrail = null;
		stagePickup = null;
		stageObjects = null;
		stageOverlay = null;
		stageDebug = null;
	}
}
