using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in static fields: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started the way host/ starts it, driven by the host's typed commands; everything the game logs and the
/// commands print is kept in <see cref="log"/>.
/// </summary>
public class GameSession
{
	public readonly StringWriter log = new StringWriter();
	private Commands mCommands;

	public GameSession(bool debug = false, string prefsFile = null)
	{
		Console.SetOut(log);
		Scenes.Start(new HostOptions { debug = debug, prefsFile = prefsFile });
		mCommands = new Commands(log);
	}

	/// <summary>The prefs file of a game started on saved prefs.</summary>
	public static readonly string savedPrefs = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId + ".prefs");

	/// <summary>A game started on saved prefs, lines of kind (i or s), key and value.</summary>
	public static GameSession Saved(bool debug, params string[] prefs)
	{
		File.WriteAllLines(savedPrefs, prefs);
		return new GameSession(debug, savedPrefs);
	}

	/// <summary>What <c>show</c> prints now.</summary>
	public string Show()
	{
		int from = log.GetStringBuilder().Length;
		Run("show");
		return log.ToString().Substring(from);
	}

	/// <summary>The component T at path under the active object that the path names first.</summary>
	public T Child<T>(string path) where T : Component
	{
		int slash = path.IndexOf('/');
		return Active(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).GetComponent<T>();
	}

	/// <summary>Runs host commands, one a line.</summary>
	public void Run(params string[] lines)
	{
		foreach (string line in lines)
			mCommands.Run(line);
	}

	/// <summary>The text of the active label with that name.</summary>
	public string Label(string name)
	{
		return Active(name).GetComponent<UILabel>().text;
	}

	/// <summary>The active scene object with that name, or null.</summary>
	public GameObject Active(string name)
	{
		foreach (GameObject go in Engine.sceneObjects)
		{
			if (go.name == name && go.activeInHierarchy)
				return go;
		}
		return null;
	}
}
