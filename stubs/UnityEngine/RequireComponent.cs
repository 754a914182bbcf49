// Stand-in for the Unity engine (UnityEngine): a component the script needs; AddComponent adds it first when missing.
// Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
