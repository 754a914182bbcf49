// Stand-in for the Piwik analytics client: each window view is logged, nothing is sent.
using UnityEngine;

public static class Piwik
{
	public class CustomVariable
	{
		public int index;
		public string value;

		public CustomVariable(int index, string value)
		{
			this.index = index;
			this.value = value;
		}
	}

	public static void LogWindow(string window, params CustomVariable[] vars)
	{
		string text = "Piwik: " + window;
		foreach (CustomVariable v in vars)
			text += " " + v.index + "=" + v.value;
		Debug.Log(text);
	}
}
