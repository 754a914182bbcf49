// Stand-in for the Spine skeleton runtime (spine-csharp, namespace Spine): a slot's setup data. Skeleton art is not
// shipped.
namespace Spine
{
	/// <summary>
	/// A named slot of a skeleton's setup.
	/// </summary>
	public class SlotData
	{
		public string Name;

		public SlotData(string name)
		{
			Name = name;
		}
	}
}
