// Stand-in for the Spine skeleton runtime (spine-csharp, namespace Spine): a skeleton's setup (slots, skins,
// animations). Skeleton art is not shipped, so loaded data is blank unless a caller adds to it.
using System.Collections.Generic;

namespace Spine
{
	/// <summary>
	/// A named skeleton setup.
	/// </summary>
	public class SkeletonData
	{
		public string Name;
		public List<SlotData> Slots = new List<SlotData>();
		public List<Skin> Skins = new List<Skin>();
		public List<Animation> Animations = new List<Animation>();

		public SkeletonData(string name)
		{
			Name = name;
		}

		/// <summary>The skin with the name, or null.</summary>
		public Skin FindSkin(string name)
		{
			return Skins.Find(s => s.Name == name);
		}

		/// <summary>The animation with the name, or null.</summary>
		public Animation FindAnimation(string name)
		{
			return Animations.Find(a => a.Name == name);
		}
	}
}
