// Stand-in for the Futile 2D scene graph: the scene's Futile object, its screen, camera and stages, and the frame that
// drives touches and node updates. Rendering and sound are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

public class Futile : MonoBehaviour
{
	public delegate void FutileUpdateDelegate();

	public static Futile instance;
	public static FScreen screen;
	public static FAtlasManager atlasManager;
	public static FTouchManager touchManager;
	/// <summary>The default sprite colour; read when a sprite is made.</summary>
	public static Color white = Color.white;
	public static FAtlasElement whiteElement;

	/// <summary>The orthographic camera made by Init: one point a world unit, global (0,0) at the params' origin.</summary>
	public Camera camera;

	private List<FStage> mStages;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Stretches the resolution level over the screen's long side, so the level's length is the long side in points.
	/// </summary>
	public void Init(FutileParams futileParams)
	{
		float longSide = Mathf.Max(Screen.width, Screen.height);
		screen = new FScreen(futileParams.mDisplayScale * longSide / futileParams.mMaxLength, futileParams.origin);
		atlasManager = new FAtlasManager();
		touchManager = new FTouchManager();
		whiteElement = atlasManager.GetElementWithName("Futile_White");
		mStages = new List<FStage>();

		GameObject cameraObject = new GameObject("FCamera");
		cameraObject.transform.parent = transform;
		camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = screen.halfHeight;
		camera.transform.position = new Vector3(screen.halfWidth - screen.mOrigin.x * screen.width, screen.halfHeight - screen.mOrigin.y * screen.height, -10f);
	}

	/// <summary>Stages draw in the order they are added.</summary>
	public static void AddStage(FStage stage)
	{
		instance.mStages.Remove(stage);
		instance.mStages.Add(stage);
		stage.mIsAdded = true;
	}

	public static void RemoveStage(FStage stage)
	{
		instance.mStages.Remove(stage);
		stage.mIsAdded = false;
	}

	/// <summary>Nothing is drawn, so no layer holds an atlas.</summary>
	public void ClearLayersThatUseAtlas(FAtlas atlas)
	{
	}

	/// <summary>Every node on the stages: back to front, or (for updates) in the order added.</summary>
	internal List<FNode> Nodes(bool inDrawOrder)
	{
		List<FNode> nodes = new List<FNode>();
		foreach (FStage stage in mStages.ToArray())
			stage.Collect(nodes, inDrawOrder);
		return nodes;
	}

	private void Update()
	{
		if (mStages == null)
			return;
		touchManager.Update();
		foreach (FNode node in Nodes(false))
		{
			if (node.mUpdate != null && node.isOnStage)
				node.mUpdate();
		}
	}

	private void FixedUpdate()
	{
		if (mStages == null)
			return;
		foreach (FNode node in Nodes(false))
		{
			if (node.mFixedUpdate != null && node.isOnStage)
				node.mFixedUpdate();
		}
	}
}
