/*
 * Wraps a Spine slot in a display container that holds at most one attachment child. The child is
 * created the first time the slot has an attachment and is reused after that. It is shown and
 * refreshed while the slot has an attachment and hidden, not removed, when it has none. Update
 * must run whenever the slot changes, and it needs a non-null slot.
 */
using UnityEngine;
using Spine;

public class GSpineSlot : FContainer
{
    private Slot _slot;
    private GSpineAttachment _attachment;
    UnityEngine.Color _color = Futile.white;

    public GSpineSlot(Slot slot)
    {
        Update(slot);
    }

    public string name
    {
        // Returns null until a slot has been assigned; otherwise the slot data's name.
        get { return _slot == null ? null : _slot.Data.Name; }
    }

    public new UnityEngine.Color color
    {
        get { return _color; }
        set
        {
            // The colour is stored and passed to the attachment if one exists; a later one gets it
            // when it is created.
            _color = value;
            if (_attachment != null) _attachment.color = _color;
        }
    }

    public void Update(Slot slot)
    {
        _slot = slot;
        if (_slot.Attachment != null)
        {
            if (_attachment != null)
            {
                _attachment.isVisible = true;
                _attachment.Update(_slot);
            }
            else
            {
                _attachment = new GSpineAttachment(_slot);
                _attachment.color = _color;
                AddChild(_attachment);
            }
        }
        else if (_attachment != null)
        {
            // The child stays in the container, so the next Update with an attachment can show and
            // refresh it again.
            _attachment.isVisible = false;
        }
    }
}
