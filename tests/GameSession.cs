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
