/*
 * Draws one marker in the row of daily rewards by comparing its dayIndex with the progress given
 * to Init. Past days fade and get a popping check mark, the current day is revealed, and later
 * days show a hidden sprite. ApplyToday then checks off the current day and reveals the next one.
 */
using UnityEngine;

public class DailyButton : MonoBehaviour {
	
	public GameObject 	background 	= null;
	public UISprite		sprite		= null;
	public GameObject check		= null;
	public int 			dayIndex=0;
	
	/// <summary>
	/// Kept from Init so that ApplyToday compares against the same progress value.
	/// </summary>
	protected int		mProgress=0;
	
	public void Init (int pProgress) {
		mProgress = pProgress;
		
		if(mProgress > dayIndex)
		{
			sprite.spriteName = "day" + dayIndex;
			TweenAlpha.Begin(background,2f,0.5f);
			TweenAlpha.Begin(sprite.gameObject,2f,0.5f);
			check.transform.localScale = Vector3.one;
			check.active=true;
			
			TweenChain trans = new TweenChain();
			// The check mark scales up to 150, then settles at 95. The chain waits 0.7 s here, but
			// only 0.05 s in ApplyToday.
			trans.append(new Tween(check.transform,0.2f,new TweenConfig().scale(150)));
			trans.append(new Tween(check.transform,0.1f,new TweenConfig().scale(95)));
			trans.prependDelay(0.7f);
			trans.play();
			
		}
		
		if( mProgress == dayIndex )
		{
			sprite.spriteName = "day" + dayIndex;
			check.active=false;
		
		}
		
		if( mProgress < dayIndex )
		{
			sprite.spriteName = "day" + dayIndex +"_hidden";
			check.active=false;
		
		}

		sprite.MakePixelPerfect();
	}
	
	public void ApplyToday () {
		
		if(mProgress == dayIndex)
		{
			sprite.spriteName = "day" + dayIndex;
			TweenAlpha.Begin(background,2f,0.5f);
			TweenAlpha.Begin(sprite.gameObject,2f,0.5f);
			check.transform.localScale = Vector3.one;
			check.active=true;
			
			TweenChain trans = new TweenChain();
			trans.append(new Tween(check.transform,0.2f,new TweenConfig().scale(150)));
			trans.append(new Tween(check.transform,0.1f,new TweenConfig().scale(95)));
			trans.prependDelay(0.05f);
			trans.play();
			
		}
		
		
		// The next day's sprite loses its "_hidden" suffix, so the coming reward is shown.
		if(mProgress+1 == dayIndex)
		{
			sprite.spriteName = "day" + dayIndex;
			check.active=false;
		}
		
	}
}
