// Stand-in for the Spine skeleton runtime (spine-csharp, namespace Spine): a named animation and its length. Skeleton
// art is not shipped.
namespace Spine
{
	/// <summary>
	/// A named animation of Duration seconds (its timelines are not kept).
	/// </summary>
	public class Animation
	{
		public string Name;
		public float Duration;

		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}
	}
}
