// Stand-in for the Unity engine (UnityEngine): the base of everything attached to a GameObject, with the lookups,
// messages and Unity 4 shortcuts (camera, collider) it forwards to its object. Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mDying;

		/// <summary>Components are made by GameObject.AddComponent, which sets the owner before this runs.</summary>
		public Component() { mGameObject = GameObject.sOwner; }

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.mTransform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		public Camera camera { get { return mGameObject.GetComponent<Camera>(); } }
		public Collider collider { get { return mGameObject.GetComponent<Collider>(); } }

		[Obsolete("Use gameObject.SetActive")]
		public bool active { get { return mGameObject.active; } set { mGameObject.active = value; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }

		public void BroadcastMessage(string methodName) { mGameObject.BroadcastMessage(methodName); }
	}
}
