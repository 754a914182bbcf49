// Stand-in for the Unity engine (UnityEngine): the base of every engine object (names, Destroy, Instantiate,
// DontDestroyOnLoad, and the rule that a destroyed object equals null). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class Object
	{
		internal string mName = "";
		internal bool mDestroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		/// <summary>Destroys a GameObject (with its children) or one component at the end of the frame; null is ignored.</summary>
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }

		/// <summary>Keeps the root GameObject through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).mKeep = true; }

		/// <summary>Clones a GameObject with its children, components and fields.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = (GameObject)original;
			return Engine.Clone(go, go.mTransform.position, go.mTransform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone((GameObject)original, position, rotation);
		}

		static bool IsNull(Object o) { return o is null || o.mDestroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}
}
