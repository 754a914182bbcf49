// Stand-in for the Spine skeleton runtime (spine-csharp, namespace Spine): an attachment (the image a slot shows).
// Nothing is drawn.
namespace Spine
{
	/// <summary>
	/// A named attachment.
	/// </summary>
	public class Attachment
	{
		public string Name;

		public Attachment(string name)
		{
			Name = name;
		}
	}
}
