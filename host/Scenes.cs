using System;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

/// <summary>
/// Starts the game the way the engine would: the persistent objects first, then the "Menu" scene, and "Game" when the
/// game loads it. Scenes are built in code, as the scene files would hold them: objects are named after the field
/// that holds them and buttons after the method they trigger. The helpers below make one object a line.
/// </summary>
public static class Scenes
{
	/// <summary>A portrait phone screen (Futile is portrait only).</summary>
	public const int SCREEN_WIDTH = 640;
	public const int SCREEN_HEIGHT = 1136;

	/// <summary>
	/// A fresh game: forgets the previous one (engine and the game's static fields, as a new process would), applies
	/// the options, builds the persistent objects, loads the menu and runs its first frame.
	/// </summary>
	public static void Start(HostOptions options)
	{
		Engine.Reset();
		Engine.prefsFile = options.prefsFile;
		Screen.SetResolution(SCREEN_WIDTH, SCREEN_HEIGHT, true);
		Debug.isDebugBuild = options.debug;
		ResetStatics(typeof(Menu).Assembly);
		ResetStatics(typeof(FB).Assembly);
		if (options.levelsUrl != null)
		{
			World.loadFromWeb = true;
			World.ONLINE_LEVEL_URL_BASE = options.levelsUrl;
		}

		Engine.RegisterScene("Menu", MenuScene.Build);
		Engine.RegisterScene("Game", GameScene.Build);
		Engine.BeginBuild();
		Persistent();
		Engine.EndBuild();
		Engine.LoadScene("Menu");
		Engine.Frame(Commands.FRAME_TIME);
	}

	/// <summary>
	/// The objects that live through scene loads: the loading screen and the background music.
	/// </summary>
	public static void Persistent()
	{
		GameObject screen = Root("LoadingScreen", LayerMask.NameToLayer("LoadingScreen"));
		LoadingScreenController loader = screen.AddComponent<LoadingScreenController>();
		loader.cam = screen.transform.Find("Camera").GetComponent<Camera>();
		loader.uiCamera = loader.cam.GetComponent<UICamera>();
		GameObject parent = Off(Obj("loadingParent", screen));
		loader.loadingParent = parent;
		loader.outerCircle = Sprite("outerCircle", parent).transform;
		loader.innerCircle = Sprite("innerCircle", parent).transform;
		loader.ice = Sprite("ice", parent);
		loader.loading = Label("loading", parent, "Loading...");
		// A level's tip stays on screen, over the game's start popup, after the loading parts have gone.
		loader.infoBackground = Sprite("infoBackground", screen);
		loader.infoText = Label("infoText", screen);
		loader.infoImage = Sprite("infoImage", screen);
		loader.infoBackground.enabled = loader.infoText.enabled = loader.infoImage.enabled = false;
		loader.meltmeter = Off(Obj("meltmeter", screen));
		loader.party = Off(Obj("party", screen));
		loader.resetPath = Off(Obj("resetPath", screen));
		loader.extendPath = Off(Obj("extendPath", screen));
		loader.pickups = Off(Obj("pickups", screen));
		loader.teleporter = Off(Obj("teleporter", screen));
		loader.teleporter2 = Off(Obj("teleporter2", screen));

		GameObject music = Obj("BackgroundMusic", null, typeof(AudioSource));
		music.AddComponent<BackgroundMusic>().clips = new AudioClip[] {
			AudioClip.Create("music_1", 44100 * 95, 2, 44100, false, true),
			AudioClip.Create("music_2", 44100 * 120, 2, 44100, false, true),
			AudioClip.Create("music_3", 44100 * 80, 2, 44100, false, true)
		};
	}

	/// <summary>
	/// The game and its libraries keep their state in static fields, which a new process would start afresh: each is
	/// set to its default and the type's static initializer runs again. The engine resets its own (Engine.Reset).
	/// </summary>
	static void ResetStatics(Assembly assembly)
	{
		foreach (Type type in assembly.GetTypes())
		{
			if (type.ContainsGenericParameters || type.Namespace == "UnityEngine")
				continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
		}
		foreach (Type type in assembly.GetTypes())
		{
			if (type.ContainsGenericParameters || type.TypeInitializer == null || type.Namespace == "UnityEngine")
				continue;
			// Reflection will not run a static initializer twice; a call from a dynamic method does.
			DynamicMethod rerun = new DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
			ILGenerator il = rerun.GetILGenerator();
			il.Emit(OpCodes.Call, type.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)rerun.CreateDelegate(typeof(Action)))();
		}
	}

	// ---- one object a line

	/// <summary>A new object under parent (on its layer) with the given components, added in order.</summary>
	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	/// <summary>An object that starts inactive.</summary>
	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	public static UISprite Sprite(string name, GameObject parent)
	{
		return Add<UISprite>(name, parent);
	}

	public static UISprite Sprite(string name, GameObject parent, float width, float height)
	{
		UISprite sprite = Sprite(name, parent);
		sprite.transform.localScale = new Vector3(width, height, 1f);
		return sprite;
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A slider with its foreground bar.</summary>
	public static UISlider Slider(string name, GameObject parent)
	{
		UISlider slider = Add<UISlider>(name, parent);
		slider.foreground = Sprite("Foreground", slider.gameObject, 200f, 20f).transform;
		return slider;
	}

	/// <summary>A screen or popup that slides by its anchor's offset: (0,0) on screen, (0,1) parked above.</summary>
	public static GameObject Anchor(string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<TweenableUIAnchor>().relativeOffset = new Vector2(x, y);
		return go;
	}

	/// <summary>A button that sends method to target when clicked (NGUI UIButtonMessage), named after the method.</summary>
	public static GameObject Btn(string method, GameObject parent, GameObject target)
	{
		return Btn(method, parent, target, method, UIButtonMessage.Trigger.OnClick);
	}

	public static GameObject Btn(string name, GameObject parent, GameObject target, string method, UIButtonMessage.Trigger trigger)
	{
		GameObject go = Obj(name, parent, typeof(BoxCollider));
		Message(go, target, method, trigger);
		return go;
	}

	/// <summary>One more UIButtonMessage on a button.</summary>
	public static void Message(GameObject button, GameObject target, string method, UIButtonMessage.Trigger trigger)
	{
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = method;
		message.trigger = trigger;
	}

	/// <summary>A button that sends method with an int to target (UIButtonMessageArg).</summary>
	public static UIButtonMessageArg ButtonArg(string name, GameObject parent, GameObject target, string method, int arg)
	{
		UIButtonMessageArg message = Obj(name, parent, typeof(BoxCollider)).AddComponent<UIButtonMessageArg>();
		message.target = target;
		message.functionName = method;
		message.arg = arg;
		return message;
	}

	/// <summary>An image button: a collider, a UIImageButton and its Background sprite.</summary>
	public static GameObject ImageButton(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent, typeof(BoxCollider));
		go.AddComponent<UIImageButton>().target = Sprite("Background", go);
		return go;
	}

	/// <summary>A menu Button component of the given type on an image button.</summary>
	public static Button MenuButton(string name, GameObject parent, Menu.ButtonType type, Menu menu, StoreGUI store)
	{
		Button button = ImageButton(name, parent).AddComponent<Button>();
		button.type = type;
		button.menuref = menu;
		button.storeref = store;
		return button;
	}

	/// <summary>A game button that raises SignalClick, with its image and label.</summary>
	public static SignalButton Signal(string name, GameObject parent, string text = "")
	{
		GameObject go = ImageButton(name, parent);
		Label("Label", go, text);
		return go.AddComponent<SignalButton>();
	}

	/// <summary>Takes the object out of the scene (and from under its parent), so that Instantiate clones it.</summary>
	public static GameObject Prefab(GameObject go)
	{
		go.transform.parent = null;
		Engine.MakePrefab(go);
		return go;
	}

	/// <summary>An NGUI root on the layer, with its camera (which the UICamera delivers input through).</summary>
	public static GameObject Root(string name, int layer)
	{
		GameObject root = new GameObject(name);
		root.layer = layer;
		root.AddComponent<UIRoot>().manualHeight = SCREEN_HEIGHT;
		GameObject go = Obj("Camera", root);
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 1f;
		cam.cullingMask = 1 << layer;
		go.AddComponent<UICamera>();
		return root;
	}
}
