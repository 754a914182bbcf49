// Stand-in for the Unity engine (UnityEngine): a shader known by its name only. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public sealed class Shader : Object
	{
		/// <summary>A shader with the name (every name is found).</summary>
		public static Shader Find(string name) { return new Shader { mName = name }; }
	}
}
