// Stand-in for the Unity engine (UnityEngine): text assets read from the Resources folder of the output
// (Engine.resourcesPath). Rendering and sound are not rebuilt.
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The TextAsset at the path (no extension, '/' separated), or null when there is none.</summary>
		public static Object Load(string path)
		{
			string name = Path.GetFileName(path);
			foreach (string f in Directory.GetFiles(Path.Combine(Engine.resourcesPath, Path.GetDirectoryName(path)), name + ".*"))
				return new TextAsset(name, File.ReadAllText(f));
			return null;
		}
	}
}
