using Spine;

/// <summary>
/// The sprite of a slot's attachment, drawn from the atlas element named after the attachment.
/// </summary>
public class GSpineAttachment : FSprite
{
	public GSpineAttachment(Slot slot) : base(slot.Attachment.Name)
	{
	}

	public void Update(Slot slot)
	{
		SetElementByName(slot.Attachment.Name);
	}
}
