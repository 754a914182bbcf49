// Stand-in for the Spine skeleton runtime (spine-csharp, namespace Spine): a skeleton instance built from its setup
// data. Nothing is drawn.
using System.Collections.Generic;

namespace Spine
{
	/// <summary>
	/// An instance of a skeleton: one slot per slot of its data, and the skin in use.
	/// </summary>
	public class Skeleton
	{
		public SkeletonData Data;
		public List<Slot> Slots = new List<Slot>();
		public Skin Skin;

		public Skeleton(SkeletonData data)
		{
			Data = data;
			foreach (SlotData slotData in data.Slots)
				Slots.Add(new Slot(slotData));
		}

		/// <summary>Uses the skin with the name; an unknown name leaves the skin as it is.</summary>
		public void SetSkin(string name)
		{
			Skin skin = Data.FindSkin(name);
			if (skin != null)
				Skin = skin;
		}
	}
}
