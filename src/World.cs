/*
 * Creates the town for the level named by the static city and level settings, then loads its map
 * XML and level JSON, from Resources or the web, in a coroutine on main. Both loaders call
 * InitTown, then InitSpawns, then the tutorial, and finally mark the loading screen done.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;

public class World: FContainer
{
	public static World instance;

	/// <summary>
	/// Base for web loading; the city XML and level JSON paths are appended to it.
	/// </summary>
	public static string ONLINE_LEVEL_URL_BASE = "http://levels.example/ICE/levels";
	public static bool loadFromWeb = false;

	public static string level = "level1";
	public static CityInfo.City city = CityInfo.GetCity(Environment.Type.Urban, 1);

	public static string levelShorthand
	{
		get
		{
			// Strips the level prefix, so level3 in city index 1 gives the environment string
			// followed by -1-3.
			return city.environment.environmentString() + "-" + city.index + "-" + level.Replace("level", string.Empty);
		}
	}

	public Town town;

	public ICDMain main;

	public World(ICDMain main)
	{
		instance = this;

		this.main = main;
		town = new Town(this);
		
		ICDMain.stageObjects.AddChild(town);

		// Resource paths are the environment string plus the city index, followed by /city or by
		// the level name.
		string city = World.city.environment.environmentString() + World.city.index + "/" + "city";
		string level = World.city.environment.environmentString() + World.city.index + "/" + World.level;

		if (loadFromWeb)
		{
			main.StartCoroutine(LoadLevel(ONLINE_LEVEL_URL_BASE + "/" + city + ".xml",
			                                   ONLINE_LEVEL_URL_BASE + "/" + level + ".json"));
		}
		else
		{
			main.StartCoroutine(LoadLocalLevel(city, level));
		}
	}

	IEnumerator LoadLocalLevel(string city, string level)
	{
		// Waits one fixed update before reading resources.
		yield return new WaitForFixedUpdate();

		Debug.Log("Loading " + city);
		Debug.Log("Loading " + level);

		TextAsset cityAsset = (TextAsset) Resources.Load("Levels/" + city);
		TextAsset levelAsset = (TextAsset) Resources.Load("Levels/" + level);

		Debug.Log(cityAsset.text);

		InitTown(cityAsset.text, levelAsset.text);
		InitSpawns(levelAsset.text);
		town.InitTutorial();

		// Notify the loading screen we're done
		LoadingScreenController.instance.isLoadingDone = true;
	}

	IEnumerator LoadLevel(string cityURL, string levelURL)
	{
		// The level JSON is fetched first because InitTown needs it; on an error it stays empty.
		string levelText = string.Empty;

		Debug.Log ("grabbing: " + levelURL);
		WWW www = new WWW(levelURL);
		yield return www;
		if (www.error == null){
			levelText = www.text;
		}
		else
		{
			Debug.LogError (www.text);
		}
		                  
		Debug.Log ("grabbing: " + cityURL);
		www = new WWW(cityURL);
		yield return www;
		if (www.error == null){
			InitTown(www.text, levelText);
		}
		else
		{
			Debug.LogError (www.text);
		}
		InitSpawns(levelText);
		town.InitTutorial();

		// Notify the loading screen we're done
		LoadingScreenController.instance.isLoadingDone = true;
	}

	void InitTown(string xml, string levelText)
	{
		XmlDocument townDoc = new XmlDocument();
		// With no resolver, external references in the XML are not fetched.
		townDoc.XmlResolver = null;
		try{
			townDoc.LoadXml(xml);
		}catch(XmlException e){
			Debug.Log ("Error loading xml:\n" + e);
		}finally{
			// Runs even when parsing failed, with whatever the document holds.
			town.InitTown(townDoc, levelText);
		}
	}

	void InitSpawns(string spawnJson)
	{
		town.InitSpawns(spawnJson);
	}
}
