/*
 * Slides its anchored parent to offset zero and rotates the sprite without end. Hiding slides it
 * to offset one and kills the rotation.
 */
using UnityEngine;

/// loadingLoop
/// Spin-loop to tell user something is loading
/// put on a parent wit UIAnchor
/// 

public class LoadingLoop : MonoBehaviour 
{
	public GameObject spriteGO;
	
	public void ToggleLoading(bool state)
	{
		if (state)
		{
			// setIterations(-1) repeats the three-second full turn without end, so only the kill
			// on hide stops it.
			Go.to(spriteGO.transform, 3, new TweenConfig().rotation(new Vector3(0,  0,  -360), false).setIterations(-1));
			Go.to(transform.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  0f), false).setEaseType(EaseType.BackOut));
		}
		else
		{
			Go.to(transform.GetComponent<UIAnchor>(), 0.01f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0f,  1f), false).setEaseType(EaseType.BackOut));
			Go.killAllTweensWithTarget(spriteGO.transform);
		}
	}
}
