// Stand-in for the Facebook SDK for Unity (namespace Facebook): the delegate, enum and interface types the game names.
// Facebook is a sign-in service and is not rebuilt; see FB.cs.
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);

	public enum HttpMethod { GET, POST }

	public interface IFacebook { }

	public class AndroidFacebook : MonoBehaviour, IFacebook { }

	public static class FBComponentFactory
	{
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}
	}
}
