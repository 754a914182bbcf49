// Stand-in for the Unity engine (UnityEngine): marks scripts that also run in the editor (no effect here). Rendering and sound are not rebuilt.
using System;

namespace UnityEngine
{
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
