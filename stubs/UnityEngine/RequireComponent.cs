// Stand-in for the Unity engine (UnityEngine): a component the script needs (no effect here; the host adds it).
// Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}
}
