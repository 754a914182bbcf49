// Stand-in for the Unity engine (UnityEngine): GameObjects with their components, active state, tags, layers and
// messages by name. Rendering and sound are not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		/// <summary>The object a component being constructed belongs to (read by Component's constructor).</summary>
		internal static GameObject sOwner;

		internal readonly List<Component> mComponents = new List<Component>();
		internal readonly Transform mTransform;
		internal bool mActive = true;
		internal bool mKeep;
		internal bool mPrefab;
		internal bool mDying;

		public GameObject(string name)
		{
			mName = name;
			GameObject owner = sOwner;
			sOwner = this;
			mTransform = new Transform();
			sOwner = owner;
			mComponents.Add(mTransform);
			Engine.Register(this);
		}

		public Transform transform { get { return mTransform; } }
		public int layer { get; set; }
		public string tag { get; set; }
		public bool activeSelf { get { return mActive; } }

		public bool activeInHierarchy
		{
			get { return mActive && (mTransform.mParent is null || mTransform.mParent.mGameObject.activeInHierarchy); }
		}

		/// <summary>Unity 3 activation: setting it is SetActive.</summary>
		[Obsolete("Use SetActive and activeSelf")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>Activates or deactivates; the change wakes or enables (OnEnable) or disables (OnDisable) the scripts below.</summary>
		public void SetActive(bool value)
		{
			if (mActive == value)
				return;
			bool was = activeInHierarchy;
			mActive = value;
			if (was != activeInHierarchy)
				Engine.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Adds a component; outside a scene build its Awake (and OnEnable) run at once if the object is active.</summary>
		public Component AddComponent(Type type)
		{
			Component c = Engine.Create(this, type);
			Engine.Added(c);
			return c;
		}

		/// <summary>The first component assignable to the type, or null.</summary>
		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in mComponents)
				if (c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		/// <summary>Depth first, this object first; active objects only.</summary>
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy)
				return null;
			Component c = GetComponent(type);
			if (!(c is null))
				return c;
			foreach (Transform t in mTransform.mChildren)
			{
				c = t.mGameObject.GetComponentInChildren(type);
				if (!(c is null))
					return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		/// <summary>Every matching component of this object and its descendants, depth first.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in mComponents)
				if (c is T)
					list.Add((T)(object)c);
			foreach (Transform t in mTransform.mChildren)
				t.mGameObject.Collect(list, includeInactive);
		}

		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, false); }
		public void BroadcastMessage(string methodName) { Engine.Send(this, methodName, null, true); }
		public void BroadcastMessage(string methodName, object parameter) { Engine.Send(this, methodName, parameter, true); }

		/// <summary>The active scene objects with the tag.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (GameObject go in Engine.sceneObjects)
				if (go.tag == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
