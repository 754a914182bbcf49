// Stand-in for the Unity engine (UnityEngine): layer names. Unity's built-in layers, plus the project's own
// "NGUI" (8) and "LoadingScreen" (9). Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", null, null, null, "NGUI", "LoadingScreen" };

		/// <summary>The layer's number, or -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(sNames, layerName); }
	}
}
