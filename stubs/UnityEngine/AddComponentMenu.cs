// Stand-in for the Unity engine (UnityEngine): the editor's component menu entry (no effect here). Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
