/*
 * Shows an NGUI panel by growing it in and hides it by fading it out. Awake builds both tween
 * configs and hides the object; Activate resets alpha and scale before scaling up to one;
 * Deactivate fades the panel and then disables it.
 */
using UnityEngine;

public class NGUIScreenEffect : MonoBehaviour {

	private GameObject	effectParent;
	private UIPanel		panel;
	
	private TweenConfig	mActivateTC, mDeactivateTC;

	private void Awake() {
		effectParent = this.gameObject;
		panel = GetComponent<UIPanel>();
		
		mActivateTC = new TweenConfig().vector3Prop("localScale", Vector3.one);
		mActivateTC.easeType = EaseType.ExpoOut;
		
		mDeactivateTC = new TweenConfig().floatProp("alpha", 0.0f);
		mDeactivateTC.easeType = EaseType.ExpoOut;

		//Hide on load.
		effectParent.SetActive(false);
	}

	public void Activate() {
		panel.alpha = 1.0f;
		effectParent.transform.localScale = Vector3.one * 0.01f;
		effectParent.SetActive(true);
		Go.to(effectParent.transform, 0.3f, mActivateTC);
	}

	public void Deactivate() {
		if(effectParent != null) {
			// The object is disabled only in the fade's completion handler, so the fade stays
			// visible.
			Go.to(panel, 0.3f, mDeactivateTC).setOnCompleteHandler(DeactivateAnimationComplete);
		}
	}

	private void DeactivateAnimationComplete(AbstractTween tween) {
		effectParent.SetActive(false);
	}

}
