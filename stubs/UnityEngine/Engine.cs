// Stand-in for the Unity engine (UnityEngine): the engine's own part, which the host drives: scenes, the object
// registry, script lifecycle (Awake, OnEnable, Start, OnDisable), the frame loop, coroutines, Invoke timers,
// deferred Destroy, Instantiate and messages by name. Not Unity API. Rendering and sound are not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> sScripts = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> sToAwake = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> sToStart = new List<MonoBehaviour>();
		static readonly List<Object> sToDestroy = new List<Object>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string name, float time)> sInvokes = new List<(MonoBehaviour, string, float)>();
		static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<(Type, string), (MethodInfo method, Type parameter)[]> sMethods = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
		static int sBuild;
		static int sFrame;
		static double sFixedTime;
		internal static string sPendingLevel;

		/// <summary>Set by Application.Quit; the host's loop ends.</summary>
		public static bool quit;

		/// <summary>When set before the first PlayerPrefs use, prefs are read from this file and every change is written back.</summary>
		public static string prefsFile;

		/// <summary>Folder of Resources.Load.</summary>
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The builder of a scene; names match case-insensitively.</summary>
		public static void RegisterScene(string name, Action build) { sScenes[name] = build; }

		/// <summary>Live scene objects (not destroyed, not prefabs), in creation order.</summary>
		public static IEnumerable<GameObject> sceneObjects
		{
			get
			{
				foreach (GameObject go in sObjects.ToArray())
					if (!go.mDestroyed && !go.mPrefab)
						yield return go;
			}
		}

		/// <summary>Destroys every scene object not kept by DontDestroyOnLoad, then builds the named scene.</summary>
		public static void LoadScene(string name)
		{
			Action build = sScenes[name];
			foreach (GameObject go in sObjects.ToArray())
				if (go.mTransform.mParent is null && !go.mKeep && !go.mPrefab)
					DestroyNow(go);
			Sweep();
			BeginBuild();
			build();
			EndBuild();
		}

		/// <summary>Holds back Awake and OnEnable of new scripts until the matching EndBuild.</summary>
		public static void BeginBuild() { sBuild++; }

		/// <summary>Runs Awake, then OnEnable, of every script on an active object added since BeginBuild, in the order added.</summary>
		public static void EndBuild()
		{
			if (--sBuild > 0)
				return;
			MonoBehaviour[] list = sToAwake.ToArray();
			sToAwake.Clear();
			foreach (MonoBehaviour mb in list)
				if (Live(mb.mGameObject))
					Wake(mb);
		}

		/// <summary>Takes the object and its children out of the scene: no messages or frames, not found, not destroyed by loads.</summary>
		public static void MakePrefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				t.mGameObject.mPrefab = true;
			sToAwake.RemoveAll(mb => mb.mGameObject.mPrefab);
			sToStart.RemoveAll(mb => mb.mGameObject.mPrefab);
		}

		/// <summary>The mouse for the next frames: Input.mousePosition and button 0 (Down/Up in the first frame after a change).</summary>
		public static void SetMouse(Vector3 position, bool pressed)
		{
			Input.sMouse = position;
			Input.sPressed = pressed;
		}

		/// <summary>GetKeyDown(key) is true during the next frame, GetKeyUp during the one after.</summary>
		public static void PressKey(KeyCode key) { Input.sPending.Add(key); }

		/// <summary>Forgets every object, scene, timer, pref and input.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sObjects)
			{
				go.mDestroyed = true;
				foreach (Component c in go.mComponents)
					c.mDestroyed = true;
			}
			sObjects.Clear();
			sScripts.Clear();
			sToAwake.Clear();
			sToStart.Clear();
			sToDestroy.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sScenes.Clear();
			sBuild = 0;
			sFrame = 0;
			sFixedTime = 0;
			sPendingLevel = null;
			quit = false;
			prefsFile = null;
			PlayerPrefs.Reset();
			Input.Reset();
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
		}

		/// <summary>One frame: Start calls; FixedUpdate steps (each followed by WaitForFixedUpdate coroutines); Update;
		/// Invoke timers; coroutines waiting on null or a WWW; LateUpdate; WaitForEndOfFrame coroutines;
		/// deferred Destroys; then a level requested by Application.LoadLevel.</summary>
		public static void Frame(float seconds)
		{
			sFrame++;
			Input.NextFrame();
			Time.realtimeSinceStartup += seconds;
			float dt = seconds * Time.timeScale;
			Time.time += dt;
			Time.deltaTime = dt;
			RunStarts();
			while (sFixedTime + Time.fixedDeltaTime <= Time.time + 1e-5)
			{
				sFixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Resume(0);
			}
			Time.deltaTime = dt;
			RunStarts();
			CallAll("Update");
			RunInvokes();
			Resume(1);
			CallAll("LateUpdate");
			Resume(2);
			while (sToDestroy.Count > 0)
			{
				Object[] list = sToDestroy.ToArray();
				sToDestroy.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
			Sweep();
			if (sPendingLevel != null)
			{
				string level = sPendingLevel;
				sPendingLevel = null;
				LoadScene(level);
			}
		}

		// ---- objects and components

		internal static void Register(GameObject go) { sObjects.Add(go); }

		internal static Component Create(GameObject go, Type type)
		{
			GameObject owner = GameObject.sOwner;
			GameObject.sOwner = go;
			try
			{
				var c = (Component)Activator.CreateInstance(type, true);
				go.mComponents.Add(c);
				return c;
			}
			finally
			{
				GameObject.sOwner = owner;
			}
		}

		/// <summary>A new component: queued for Start, and woken now (or at EndBuild while building).</summary>
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb is null || c.mGameObject.mPrefab)
				return;
			sScripts.Add(mb);
			sToStart.Add(mb);
			if (sBuild > 0)
				sToAwake.Add(mb);
			else if (Live(c.mGameObject))
				Wake(mb);
		}

		static bool Live(GameObject go) { return !go.mDestroyed && !go.mPrefab && go.activeInHierarchy; }

		static bool Dying(Component c) { return c.mDying || c.mGameObject.mDying; }

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.mAwoken)
			{
				mb.mAwoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.mEnabled && !mb.mOnEnabled && Live(mb.mGameObject))
			{
				mb.mOnEnabled = true;
				Call(mb, "OnEnable", null);
			}
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.mOnEnabled)
				return;
			mb.mOnEnabled = false;
			Call(mb, "OnDisable", null);
		}

		/// <summary>The object became active (or inactive) in the hierarchy: wake and enable (or disable) the scripts below
		/// that follow it; deactivation stops their coroutines.</summary>
		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb is null || mb.mDestroyed)
					continue;
				if (!active)
				{
					Disable(mb);
					StopCoroutines(mb);
				}
				else
					Wake(mb);
			}
			foreach (Transform t in go.mTransform.mChildren.ToArray())
				if (t.mGameObject.mActive)
					ActivationChanged(t.mGameObject, active);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.mDestroyed || !mb.mAwoken || !Live(mb.mGameObject))
				return;
			if (mb.mEnabled)
				Wake(mb);
			else
				Disable(mb);
		}

		internal static void QueueDestroy(Object o)
		{
			if (o is null)
				return;
			GameObject go = o as GameObject;
			if (!(go is null))
				go.mDying = true;
			Component c = o as Component;
			if (!(c is null))
				c.mDying = true;
			sToDestroy.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o.mDestroyed)
				return;
			GameObject go = o as GameObject;
			if (!(go is null))
			{
				go.mTransform.SetParent(null);
				DestroyTree(go);
				return;
			}
			Component c = (Component)o;
			DestroyComponent(c);
			c.mGameObject.mComponents.Remove(c);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.mTransform.mChildren.ToArray())
				DestroyTree(t.mGameObject);
			foreach (Component c in go.mComponents.ToArray())
				DestroyComponent(c);
			go.mDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (!(mb is null))
				Disable(mb);
			c.mDestroyed = true;
		}

		/// <summary>Drops destroyed objects and scripts from the lists.</summary>
		static void Sweep()
		{
			sObjects.RemoveAll(go => go.mDestroyed);
			sScripts.RemoveAll(mb => mb.mDestroyed);
			sToStart.RemoveAll(mb => mb.mDestroyed);
			sCoroutines.RemoveAll(c => c.mDone || c.mOwner.mDestroyed);
			sInvokes.RemoveAll(i => i.mb.mDestroyed);
		}

		// ---- Instantiate

		/// <summary>Clones the object with its children and components, copying every field (of base classes too) and
		/// pointing references into the source hierarchy at their clones. The clone wakes before this returns (at
		/// EndBuild during a build).</summary>
		internal static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
		{
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			BeginBuild();
			GameObject root = CloneTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields((Component)kv.Key, (Component)kv.Value, map);
			root.mTransform.position = position;
			root.mTransform.rotation = rotation;
			EndBuild();
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.mActive = src.mActive;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.mTransform] = go.mTransform;
			go.mTransform.SetParent(parent);
			go.mTransform.localPosition = src.mTransform.localPosition;
			go.mTransform.localRotation = src.mTransform.localRotation;
			go.mTransform.localScale = src.mTransform.localScale;
			foreach (Component c in src.mComponents)
				if (!(c is Transform))
				{
					Component n = Create(go, c.GetType());
					map[c] = n;
					Added(n);
				}
			foreach (Transform t in src.mTransform.mChildren)
				CloneTree(t.mGameObject, go.mTransform, map);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
			Behaviour b = src as Behaviour;
			if (!(b is null))
				((Behaviour)dst).mEnabled = b.mEnabled;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object, m;
			return !(o is null) && map.TryGetValue(o, out m) ? m : v;
		}

		// ---- messages

		/// <summary>Instance methods with the name and at most one parameter (its type, or null) on the script's class and
		/// its bases (private included), most derived first.</summary>
		static (MethodInfo method, Type parameter)[] Methods(Type type, string name)
		{
			(MethodInfo, Type)[] found;
			if (sMethods.TryGetValue((type, name), out found))
				return found;
			var list = new List<(MethodInfo, Type)>();
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] ps = m.GetParameters();
					if (m.Name == name && ps.Length <= 1)
						list.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
				}
			return sMethods[(type, name)] = list.ToArray();
		}

		/// <summary>Calls the message on the script if it has it: a one-parameter method taking the argument, else a
		/// parameterless one. An exception is logged, as Unity does, and the frame goes on.</summary>
		internal static void Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo pick = null;
			object[] args = null;
			foreach ((MethodInfo m, Type p) in Methods(mb.GetType(), name))
			{
				if (p != null && p.IsInstanceOfType(arg))
				{
					pick = m;
					args = new[] { arg };
					break;
				}
				if (p == null && pick is null)
					pick = m;
			}
			if (pick is null)
				return;
			try
			{
				pick.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
			}
		}

		/// <summary>SendMessage / BroadcastMessage: every script of the active object (and, broadcasting, of its active
		/// descendants), enabled or not.</summary>
		internal static void Send(GameObject go, string name, object arg, bool broadcast)
		{
			if (!Live(go))
				return;
			MonoBehaviour[] targets = broadcast ? go.GetComponentsInChildren<MonoBehaviour>(false) : go.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour mb in targets)
				if (!mb.mDestroyed)
					Call(mb, name, arg);
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in sScripts.ToArray())
				if (mb.mStarted && mb.mEnabled && !mb.mDestroyed && Live(mb.mGameObject))
					Call(mb, name, null);
		}

		/// <summary>Start for every awake, enabled script on an active object, not being destroyed, in the order added.</summary>
		static void RunStarts()
		{
			for (int i = 0; i < sToStart.Count;)
			{
				MonoBehaviour mb = sToStart[i];
				if (mb.mDestroyed)
					sToStart.RemoveAt(i);
				else if (mb.mAwoken && mb.mEnabled && Live(mb.mGameObject) && !Dying(mb))
				{
					sToStart.RemoveAt(i);
					mb.mStarted = true;
					Call(mb, "Start", null);
				}
				else
					i++;
			}
		}

		internal static void Invoke(MonoBehaviour mb, string name, float delay)
		{
			sInvokes.Add((mb, name, Time.time + delay));
		}

		static void RunInvokes()
		{
			var due = sInvokes.FindAll(i => i.time <= Time.time);
			sInvokes.RemoveAll(i => i.time <= Time.time);
			foreach (var i in due)
				if (!i.mb.mDestroyed)
					Call(i.mb, i.name, null);
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			var c = new Coroutine(mb, routine);
			sCoroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in sCoroutines)
				if (ReferenceEquals(c.mOwner, mb))
					c.mDone = true;
		}

		/// <summary>Runs the coroutine to its next yield.</summary>
		static void Step(Coroutine c)
		{
			try
			{
				if (c.mRoutine.MoveNext())
				{
					c.mWait = c.mRoutine.Current;
					c.mFrame = sFrame;
					return;
				}
			}
			catch (Exception ex)
			{
				Debug.LogError(ex);
			}
			c.mDone = true;
		}

		/// <summary>Resumes the coroutines whose wait is over: phase 0 after a FixedUpdate step (WaitForFixedUpdate),
		/// 1 after Update (null and the rest, from an earlier frame; a WWW once done), 2 at the end of the frame (WaitForEndOfFrame).</summary>
		static void Resume(int phase)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mDone || c.mOwner.mDestroyed)
					continue;
				object w = c.mWait;
				bool go;
				if (w is WaitForFixedUpdate)
					go = phase == 0;
				else if (w is WaitForEndOfFrame)
					go = phase == 2;
				else
					go = phase == 1 && c.mFrame < sFrame && !(w is WWW && !((WWW)w).WaitDone());
				if (go)
					Step(c);
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}
	}
}
