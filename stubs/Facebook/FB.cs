// Stand-in for the Facebook SDK for Unity (FB). Facebook is a sign-in service and is not rebuilt: this logs in a
// local player, keeps the photos and scores posted to it and lists the posted scores; the invite dialog sends to
// the friends named in the environment variable FB_INVITE_FRIENDS (comma-separated; none means it was cancelled).
using System.Collections.Generic;
using System.Text.Json;
using Facebook;
using UnityEngine;

public static class FB
{
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }
	}

	public abstract class RemoteFacebookLoader : MonoBehaviour
	{
		protected abstract string className { get; }
	}

	private const string PLAYER_NAME = "Player";

	/// <summary>The photos posted to me/photos.</summary>
	public static List<WWWForm> photos = new List<WWWForm>();
	/// <summary>The scores posted, by user id.</summary>
	public static Dictionary<string, int> scores = new Dictionary<string, int>();

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? "1" : ""; } }
	public static string AppId { get { return "app"; } }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
	{
		// The SDK loads in the background: init completes after the caller has returned.
		new GameObject("FacebookLoader").AddComponent<Loader>().done = onInitComplete;
	}

	private class Loader : MonoBehaviour
	{
		public InitDelegate done;

		void Start()
		{
			done();
			Destroy(gameObject);
		}
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		IsLoggedIn = true;
		Debug.Log("FB: logged in the local player with " + scope);
		callback(new FBResult("{}"));
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		photos.Add(formData);
		Debug.Log("FB: posted a photo to " + query);
		// The upload runs in the background: its answer comes after the caller has returned.
		new GameObject("FacebookUpload").AddComponent<Loader>().done = () => callback(new FBResult("{\"id\":\"" + photos.Count + "\"}"));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
	{
		string user = query.Substring(0, query.IndexOf('/'));
		if (method == HttpMethod.POST)
		{
			scores[user] = int.Parse(formData["score"]);
			callback(new FBResult("true"));
			return;
		}
		List<object> data = new List<object>();
		foreach (KeyValuePair<string, int> entry in scores)
		{
			if (user == AppId || user == entry.Key)
				data.Add(new { user = new { name = PLAYER_NAME, id = entry.Key }, score = entry.Value });
		}
		if (callback != null)
			callback(new FBResult(JsonSerializer.Serialize(new { data = data })));
	}

	public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
	{
		string friends = System.Environment.GetEnvironmentVariable("FB_INVITE_FRIENDS");
		if (string.IsNullOrEmpty(friends))
			callback(new FBResult("{\"cancelled\":\"true\"}"));
		else
			callback(new FBResult(JsonSerializer.Serialize(new { to = friends.Split(',') })));
	}
}
