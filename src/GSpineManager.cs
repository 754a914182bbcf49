using System.Collections.Generic;
using Spine;

/// <summary>
/// Keeps the loaded skeletons by name. No skeleton art ships, so a loaded skeleton is blank: no
/// slots, skins or animations.
/// </summary>
public static class GSpineManager
{
	private static Dictionary<string, SkeletonData> mSkeletons = new Dictionary<string, SkeletonData>();

	/// <summary>
	/// A name already loaded is kept as it is.
	/// </summary>
	public static void LoadSpine(string name, string resourcePath)
	{
		if (!mSkeletons.ContainsKey(name))
		{
			mSkeletons[name] = new SkeletonData(name);
		}
	}

	/// <summary>
	/// Throws for a name that was never loaded.
	/// </summary>
	public static SkeletonData GetSkeletonData(string name)
	{
		return mSkeletons[name];
	}
}
