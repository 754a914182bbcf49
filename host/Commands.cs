using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs typed commands against the running game, as the engine and NGUI would deliver the player's input:
/// <c>wait S</c>, <c>click NAME</c>, <c>tap X Y</c>, <c>drag X1 Y1 X2 Y2 ...</c>, <c>key NAME</c>, <c>show</c> and
/// <c>quit</c>. NAME may be a path (<c>parent/name</c>) and may end in <c>#N</c> for the N-th object that matches, in
/// the form <c>show</c> prints it. Points are tile columns and rows while a town is loaded, screen pixels otherwise.
/// </summary>
public class Commands
{
	/// <summary>Every frame is this long (30 frames a second).</summary>
	public const float FRAME_TIME = 1f / 30f;

	private TextWriter mOut;

	public Commands(TextWriter output)
	{
		mOut = output;
	}

	/// <summary>
	/// Runs one command line; false once the game should end (quit, or the game quit itself).
	/// </summary>
	public bool Run(string line)
	{
		line = line.Trim();
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return !Engine.quit;
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
			case "wait":
				Frames((int)Math.Round(Number(words[1]) / FRAME_TIME));
				break;
			case "click":
				Click(rest);
				break;
			case "tap":
			case "drag":
				Drag(words);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Frames(1);
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				mOut.WriteLine("error: unknown command '" + words[0] + "'");
				break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			mOut.WriteLine("error: bad arguments in '" + line + "'");
		}
		return !Engine.quit;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>Runs frames until count are done or the game quits.</summary>
	public void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
			Engine.Frame(FRAME_TIME);
	}

	/// <summary>
	/// Presses, releases and clicks the object as NGUI would (OnPress(true), OnPress(false), OnClick), then runs a
	/// frame.
	/// </summary>
	void Click(string name)
	{
		GameObject go = Find(name);
		if (go == null)
		{
			mOut.WriteLine("error: nothing to click named '" + name + "'");
			return;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Frames(1);
	}

	/// <summary>
	/// The mouse pressed at the first point, moved to each further point a frame at a time, and released.
	/// </summary>
	void Drag(string[] words)
	{
		List<Vector3> points = new List<Vector3>();
		for (int i = 1; i < words.Length; i += 2)
			points.Add(ToScreen(Number(words[i]), Number(words[i + 1])));
		for (int i = 0; i < points.Count; i++)
		{
			Engine.SetMouse(points[i], true);
			Frames(1);
		}
		Engine.SetMouse(points[points.Count - 1], false);
		Frames(1);
	}

	/// <summary>
	/// While a town is loaded the point is a tile column and row (fractions allowed), placed through the town's own
	/// tile positions; otherwise it is already in screen pixels.
	/// </summary>
	static Vector3 ToScreen(float x, float y)
	{
		Town town = LoadedTown();
		if (town == null)
			return new Vector3(x, y, 0f);
		Vector2 origin = town.GetPositionForTilePosition(0, 0);
		Vector2 step = town.GetPositionForTilePosition(1, 1) - origin;
		Vector2 screen = town.LocalToScreen(new Vector2(origin.x + x * step.x, origin.y + y * step.y));
		return new Vector3(screen.x, screen.y, 0f);
	}

	/// <summary>The town of the running level, or null.</summary>
	static Town LoadedTown()
	{
		World world = World.instance;
		if (ICDMain.instance == null || world == null || world.main != ICDMain.instance)
			return null;
		return world.town;
	}

	/// <summary>
	/// Prints the clickable objects NGUI would deliver to and the texts of the labels drawn (their panel, if any, is
	/// enabled); during a level also what the town shows, by tile column and row: trucks (with their ice), wishes,
	/// coins to tap and pickups.
	/// </summary>
	void Show()
	{
		List<GameObject> buttons = new List<GameObject>();
		List<GameObject> labels = new List<GameObject>();
		foreach (GameObject go in Engine.sceneObjects)
		{
			if (!Deliverable(go))
				continue;
			if (go.GetComponent<Collider>() != null)
				buttons.Add(go);
			UILabel label = go.GetComponent<UILabel>();
			UIPanel panel = NGUITools.FindInParents<UIPanel>(go);
			if (label != null && label.enabled && !string.IsNullOrEmpty(label.text) && (panel == null || panel.enabled))
				labels.Add(go);
		}
		foreach (GameObject go in buttons)
			mOut.WriteLine("button " + Name(go, buttons));
		foreach (GameObject go in labels)
			mOut.WriteLine("label " + Name(go, labels) + ": " + go.GetComponent<UILabel>().text.Replace("\n", "\\n"));
		Town town = LoadedTown();
		if (town == null || town.spawn == null || town.spawn.trucks == null)
			return;
		foreach (Truck truck in town.spawn.trucks)
		{
			if (truck != null && truck.currentTile != null)
				mOut.WriteLine("truck " + At(truck.currentTile) + " ice " + truck.GetIceAmount() + " " + truck.iceType);
		}
		for (int y = 0; y < town.townHeight; y++)
		{
			for (int x = 0; x < town.townWidth; x++)
			{
				Tile tile = town.GetTile(x, y);
				House house = tile.building as House;
				foreach (Ice.Type type in new Ice.Type[] { Ice.Type.Green, Ice.Type.Blue })
				{
					if (house != null && house.parentTile == tile && house.CanConsumeIce(type) > 0)
						mOut.WriteLine("wish " + At(tile) + " " + type);
				}
				if (tile.payment != null && tile.payment.active)
					mOut.WriteLine("coin " + At(tile));
				if (tile.truckDrivesOver == null)
					continue;
				foreach (Delegate handler in tile.truckDrivesOver.GetInvocationList())
				{
					if (handler.Target is Pickup)
						mOut.WriteLine("pickup " + At(tile) + " " + handler.Target.GetType().Name);
				}
			}
		}
	}

	static string At(Tile tile)
	{
		return tile.townX + " " + tile.townY;
	}

	/// <summary>
	/// The name that finds the object again: its own, or parent/name when others in the list share it, with #N when
	/// that is still not unique.
	/// </summary>
	static string Name(GameObject go, List<GameObject> list)
	{
		string name = go.name;
		if (list.FindAll(o => o.name == name).Count == 1)
			return name;
		Transform parent = go.transform.parent;
		if (parent != null)
			name = parent.name + "/" + name;
		List<GameObject> same = Matches(name);
		return same.Count == 1 ? name : name + "#" + (same.IndexOf(go) + 1);
	}

	/// <summary>The object a name from <c>show</c> stands for, or null.</summary>
	static GameObject Find(string name)
	{
		int index = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
			name = name.Substring(0, hash);
		else
			index = 1;
		List<GameObject> found = Matches(name);
		return index >= 1 && index <= found.Count ? found[index - 1] : null;
	}

	/// <summary>The deliverable objects whose name, and the names of their parents before it, match the path.</summary>
	static List<GameObject> Matches(string path)
	{
		string[] parts = path.Split('/');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in Engine.sceneObjects)
		{
			Transform t = go.transform;
			int i = parts.Length - 1;
			while (i >= 0 && t != null && t.name == parts[i])
			{
				t = t.parent;
				i--;
			}
			if (i < 0 && Deliverable(go))
				found.Add(go);
		}
		return found;
	}

	/// <summary>
	/// Where NGUI would deliver a click: active, its collider (if any) enabled, not under an anchor parked off screen
	/// (an offset of a whole screen or more), drawn by an enabled camera and not left or right of the screen.
	/// </summary>
	static bool Deliverable(GameObject go)
	{
		if (!go.activeInHierarchy)
			return false;
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled)
			return false;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			UIAnchor anchor = t.GetComponent<UIAnchor>();
			if (anchor != null && (Mathf.Abs(anchor.relativeOffset.x) >= 1f || Mathf.Abs(anchor.relativeOffset.y) >= 1f))
				return false;
		}
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		if (cam == null)
			return false;
		float x = cam.WorldToScreenPoint(go.transform.position).x;
		return x >= -1f && x <= Screen.width + 1f;
	}
}
