using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Builds the persistent objects and the menu, then runs frames as the typed
/// commands on standard input ask, until they end, <c>quit</c>, or the game quits.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		HostOptions options;
		try
		{
			options = HostOptions.Parse(args);
		}
		catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException)
		{
			Console.Error.WriteLine("usage: Host [--debug] [--prefs FILE] [--levels-url URL]");
			return 2;
		}
		Scenes.Start(options);
		Commands commands = new Commands(Console.Out);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			if (!commands.Run(line))
				break;
		}
		return 0;
	}
}
