/*
 * Holds analytics endpoint settings and returns a per-install identifier, generated as a new GUID
 * on first request and kept in player preferences.
 */
using UnityEngine;
using System;

public class Constants
{
	public const string PIWIK_URL = "http://piwik.analytics.example/piwik.php";
	public const int PIWIK_SITE_ID = 8;
	
	public static string GetGuid()
	{
		string existing_guid = PlayerPrefs.GetString("guid", String.Empty);
		if(existing_guid == String.Empty)
		{
			existing_guid = Guid.NewGuid().ToString();
			PlayerPrefs.SetString("guid", existing_guid);
		}
		return existing_guid;
	}
}
