// Stand-in for the Spine skeleton runtime (spine-csharp, namespace Spine): a named skin. Skeleton art is not shipped.
namespace Spine
{
	/// <summary>
	/// A named set of attachments (the attachments are not kept).
	/// </summary>
	public class Skin
	{
		public string Name;

		public Skin(string name)
		{
			Name = name;
		}
	}
}
