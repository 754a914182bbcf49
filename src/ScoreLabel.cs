using UnityEngine;

/// <summary>
/// Label which shows a score that can be updated with animation, which pulses the label on a score change.
/// </summary>
public class ScoreLabel : MonoBehaviour {

	public UILabel label;
	
	private int mScore;
	private TweenConfig mScaleTC;

	/// <summary>
	/// The scale seen at load is the target every pulse springs back to.
	/// </summary>
	private void Awake() {
		mScaleTC = new TweenConfig().scale(transform.localScale);
		mScaleTC.setEaseType(EaseType.ElasticOut);
	}

	public int score {
		get { return mScore; }
		set 	{
			// Writing the same score again neither updates the label nor pulses it.
			if(value != mScore) {
				
				mScore = value;
				label.text = mScore.ToString ();
				
				// Starting from unit scale makes the elastic tween visibly bounce into the resting
				// scale.
				transform.localScale = Vector3.one;
				Go.to(transform, 0.4f, mScaleTC);
			}
		}
	}

}
