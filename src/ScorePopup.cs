/*
 * Animates one score popup. The label grows from a fifth of its size, rises, fades in and then
 * out, while a money sprite flies to the game interface's score label. When the money arrives, the
 * score is added to the town's score. When the rise ends, the label hides and the popup hands
 * itself back through ScorePopups.PopupComplete. Awake builds the configs and fade tweens once so
 * that each Launch can reuse them.
 */
using UnityEngine;

public class ScorePopup : MonoBehaviour {

	public static float POPUP_TIME = 1.0f;
	public static float SCALE_TIME = 0.7f;
	public static float FADE_IN_TIME = 0.1f;
	public static float FADE_OUT_TIME = 0.4f;
	public static float MOVE_TIME = 0.5f;
	
	public Transform labelParent;
	public UILabel label;
	public UISprite money;
	private ScorePopups mPopups;
	private int mScore;
	
	protected TweenConfig mPopupTC;
	protected TweenConfig mFadeInTC;
	protected TweenConfig mFadeOutTC;
	protected TweenConfig mScaleTC;
	protected Tween mFadeInTween;
	protected Tween mFadeOutTween;
	protected TweenChain mFadeChain;
	public static EaseType MOVE_EASE_TYPE = EaseType.CubicOut;

	public void Awake ()
	{
		mPopupTC = new TweenConfig().localPosition(new Vector3(0,120,0),true).setEaseType(EaseType.CubicOut);
		mFadeInTC = new TweenConfig().floatProp("alpha",1);
		mFadeOutTC = new TweenConfig().floatProp("alpha",0);
		mScaleTC = new TweenConfig().scale(Vector3.one).setEaseType(EaseType.ElasticOut);
		mFadeInTween = new Tween(label,FADE_IN_TIME,mFadeInTC);
		mFadeOutTween = new Tween(label,FADE_OUT_TIME,mFadeOutTC);
	}

	public void Launch (ScorePopups popups, int score)
	{
		mPopups = popups;
		label.enabled = true;
		label.alpha = 0;
		mScore = score;
		label.text = mScore.ToString();
		labelParent.localPosition = Vector3.zero;
		// The popup starts at 0.2 scale, and the elastic scale tween takes it back to 1 over
		// SCALE_TIME.
		labelParent.localScale = Vector3.one*0.2f;
		Go.to(labelParent,SCALE_TIME,mScaleTC);
		// Only this tween reports completion: at 1 s it outlasts the 0.7 s scale tween, so the
		// label is released after every label animation ends.
		Go.to(labelParent,POPUP_TIME,mPopupTC).setOnCompleteHandler(PopupComplete);

		TweenChain chain = new TweenChain();
		chain.append(mFadeInTween);
		// Hold time is 1.0 - 0.1 - 0.4 = 0.5 s, so the fade ends with the popup.
		chain.appendDelay(POPUP_TIME-FADE_IN_TIME-FADE_OUT_TIME);
		chain.append(mFadeOutTween);
		chain.play();

		money.enabled = true;
		money.transform.localPosition = Vector3.zero;
		// The target is the score label's world position read at launch.
		Tween moneyTween = money.transform.positionTo(MOVE_TIME, popups.gameIC.scoreLabel.transform.position,false);
		moneyTween.setOnCompleteHandler(MoneyComplete);
		moneyTween.easeType = MOVE_EASE_TYPE;
	}

	public void MoneyComplete (AbstractTween tween)
	{
		money.enabled = false;
		// The score counts when the money lands after 0.5 s, before the popup's 1 s end returns it
		// to the pool.
		World.instance.town.score += mScore;
	}

	public void  PopupComplete (AbstractTween tween)
	{
		label.enabled = false;
		mPopups.PopupComplete(this);
	}
}
