using System;

/// <summary>
/// The start options: --debug (a debug build), --prefs FILE (PlayerPrefs kept in FILE) and --levels-url URL (levels
/// come over HTTP from URL instead of Resources).
/// </summary>
public class HostOptions
{
	public bool debug;
	public string prefsFile;
	public string levelsUrl;

	/// <summary>
	/// Unknown options throw an ArgumentException.
	/// </summary>
	public static HostOptions Parse(string[] args)
	{
		HostOptions options = new HostOptions();
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--debug":
				options.debug = true;
				break;
			case "--prefs":
				options.prefsFile = args[++i];
				break;
			case "--levels-url":
				options.levelsUrl = args[++i];
				break;
			default:
				throw new ArgumentException("unknown option " + args[i]);
			}
		}
		return options;
	}
}
