// Stand-in for the Spine skeleton runtime (spine-csharp, namespace Spine): a skeleton's slot and its current
// attachment. Nothing is drawn.
namespace Spine
{
	/// <summary>
	/// One slot of a skeleton: its setup data and the attachment it shows (null: none).
	/// </summary>
	public class Slot
	{
		public SlotData Data;
		public Attachment Attachment;

		public Slot(SlotData data)
		{
			Data = data;
		}
	}
}
