/*
 * Scrolls a credits list upward on its own until the user first presses the panel. Start sizes the
 * collider to the contents' bounds and shifts its centre down by half their height. Update then
 * moves the panel 50 units per second and resets it once it passes the clip height plus content
 * height.
 */
using UnityEngine;

public class CreditsScroller : MonoBehaviour {
	
	public UIPanel panel;
	public ExtendableDraggablePanel draggablePanel;
	public ExtendableDraggablePanelContents contents;
	public BoxCollider contentsCollider;
	
	private Transform mTransform;
	
	void Start () {
		
		mTransform = transform;
		
		Vector3 size = NGUIMath.CalculateRelativeWidgetBounds(contents.transform, contents.transform).size; 
		contentsCollider.size = size;
		contentsCollider.center += new Vector3(0f, -size.y / 2f, 0f);
		
		draggablePanel.ResetPosition();
	}
	
	private bool mPressedOnce = false;
	void Update () {
		
		if (draggablePanel.pressed) {
			// This flag is never cleared, so one press stops the automatic scrolling for good.
			mPressedOnce = true;
		}
		
		if (!mPressedOnce) {
			draggablePanel.MoveRelative(Vector3.up * (50f * Time.deltaTime));
			
			float maxY = panel.clipRange.w + contentsCollider.size.y;
			if (mTransform.localPosition.y > maxY) {
				draggablePanel.ResetPosition();
			}
		}
		
	}
}
