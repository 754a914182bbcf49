/*
 * Runs the daily gift popup. Init updates the streak in PlayerPrefs, sets up the five day markers
 * and picks the reward. Play shakes the gift, and GiftClick flashes it white and then calls
 * ShowGift to reveal the content, the rotating shine and the continue button. Continue grants the
 * reward chosen in Init, stops the tweens and slides the popup away before Menu closes it, so Init
 * must run before the others.
 */
using UnityEngine;

public class DailyController : MonoBehaviour {
	
	public Transform	giftSprite 		= null;
	public Transform	giftWhiteSprite	= null;
	public Transform	giftOutlineSprite		= null;
	public Transform	shine			= null;
	public Transform 	contents 		= null;
	public Transform	continueButton	= null;
	public UILabel 		buttonLabel		= null;
	public UISprite coinSprite			= null;
	public Menu 		menu 			= null;
	
	public DailyButton dailyButton1 = null;
	public DailyButton dailyButton2 = null;
	public DailyButton dailyButton3 = null;
	public DailyButton dailyButton4 = null;
	public DailyButton dailyButton5 = null;
	
	
	/// <summary>
	/// Coins to grant, set by Init. Zero means the day-5 skin reward in Continue.
	/// </summary>
	protected int giftAmount = 0;
	
		
	// Use this for initialization
	public void Init (bool yesterday) {
		
		//fetch and add new day.
		int dailyProgress = 1;
		// The streak goes up only when a stored value exists and `yesterday` is true. A stored 2
		// becomes 3, and any other case resets it to 1.
		if(PlayerPrefs.HasKey("dailyProgress") && yesterday)
		{
			dailyProgress = PlayerPrefs.GetInt("dailyProgress");
			dailyProgress++;
			PlayerPrefs.SetInt("dailyProgress",dailyProgress);
		}
		else
		{
			PlayerPrefs.SetInt("dailyProgress",dailyProgress);
		}
		
		//populate daily buttons
		dailyButton1.Init(dailyProgress);
		dailyButton2.Init(dailyProgress);
		dailyButton3.Init(dailyProgress);
		dailyButton4.Init(dailyProgress);
		dailyButton5.Init(dailyProgress);
		
			
			
		//select the right gift content
		if(dailyProgress == 5)
		{
			buttonLabel.text = "Free Skin!";
			giftAmount = 0;
			coinSprite.gameObject.active = false;
			buttonLabel.gameObject.transform.localPosition = new Vector3(252 + 12,54,0);
		}
		else
		{
			// Coins are the day number squared times 100: day 1 gives 100, day 3 gives 900, day 4
			// gives 1600.
			giftAmount = (int)Mathf.Pow(dailyProgress,2) * 100;
			Debug.Log("Daily gift called day " + dailyProgress + " (" + giftAmount + ")");
			buttonLabel.text = "" + giftAmount;
			
			coinSprite.alpha = 0f;
			coinSprite.gameObject.active = true;
			buttonLabel.gameObject.transform.localPosition = new Vector3(180 + 12,54,0);
		}
		
		// Continue turns this collider off, so it is turned back on for each new popup.
		continueButton.GetComponent<BoxCollider>().enabled = true;
		
		
		//select the right image for the content
		contents.GetComponent<UISprite>().spriteName = "day" + dailyProgress + "_big";
		contents.GetComponent<UISprite>().MakePixelPerfect();
		
		// The gift, outline and white sprites are put back at one spot. Only the gift is visible
		// and clickable, so a second Init starts from the same state.
		giftSprite.localPosition = new Vector3(0.5f , -25,0);
		giftSprite.active = true;
		giftSprite.GetComponent<BoxCollider>().enabled = true;
		giftSprite.GetComponent<UISprite>().alpha = 1f;
		
		
		giftOutlineSprite.localPosition = new Vector3(0.5f , -25,0);
		giftOutlineSprite.active = false;
		

		giftWhiteSprite.localPosition = new Vector3(0.5f , -25,0);
		giftWhiteSprite.active = false;
	
		
		contents.localPosition = new Vector3(0,-48,0);
		contents.GetComponent<UISprite>().alpha = 0;
		
		
		UISprite[] sprites = shine.GetComponentsInChildren<UISprite>();
            foreach (var item in sprites)
            {
				item.alpha = 0f;
				Go.to(item, 1, new TweenConfig().floatProp("alpha", 0f));
            }
		
		// The shine stays hidden at the centre until ShowGift moves it and fades it in.
		shine.localPosition = new Vector3(-1,-56,0);
		shine.gameObject.active = false;
		
		continueButton.gameObject.active = false;
		buttonLabel.gameObject.active = false;
		
		
	}
	
	public void Play () {
		// Two 10-second shakes, one of position and one of rotation, run together on the gift. The
		// white overlay fades out over 0.1 s.
		Go.to(giftSprite, 10f, new TweenConfig().shake(new Vector3(0.002f,0.002f,0f), ShakeType.Position,4));
		Go.to(giftSprite, 10f, new TweenConfig().shake(new Vector3(0,0,1.5f), ShakeType.Eulers,5));
		Go.to(giftWhiteSprite.GetComponent<UISprite>(), 0.1f, new TweenConfig().floatProp("alpha",0f));
	}
	
	public void GiftClick () {
		// The collider is turned off so the gift opens only once, and the Play shakes are stopped.
		giftSprite.GetComponent<BoxCollider>().enabled = false;
		Go.killAllTweensWithTarget(giftSprite);
		giftWhiteSprite.gameObject.active = true;
		giftOutlineSprite.gameObject.active = true;
		TweenChain whiteTweenChain = new TweenChain();
		// The white flash rises over 0.1 s and holds 0.1 s, then ShowGift runs.
		whiteTweenChain.append(new Tween(giftWhiteSprite.GetComponent<UISprite>(), 0.1f, new TweenConfig().floatProp("alpha",1f)));
		whiteTweenChain.appendDelay(0.1f);
		whiteTweenChain.setOnCompleteHandler(c => { ShowGift(); });
		whiteTweenChain.play();		
		// A ping-pong scale of two iterations gives the gift and the white sprite one quick
		// bounce.
		Go.to(giftSprite, 0.05f, new TweenConfig().scale(400f).setIterations(2, LoopType.PingPong));
		Go.to(giftWhiteSprite, 0.1f, new TweenConfig().scale(400f).setIterations(2, LoopType.PingPong));
		
		Go.to(giftSprite, 0.1f, new TweenConfig().localPosition(new Vector3(0.5f , -25,0)));
			Go.to(contents.GetComponent<UISprite>(), 0.2f, new TweenConfig().floatProp("alpha",1f).setDelay(0.2f));
		
		
		// The gift fades out over 0.3 s while the content fades in after a 0.2 s delay.
		Go.to(giftSprite.GetComponent<UISprite>(), 0.3f, new TweenConfig().floatProp("alpha",0f));
		
		
		
		
		// Each marker checks off the current day and reveals the next one.
		dailyButton1.ApplyToday();
		dailyButton2.ApplyToday();
		dailyButton3.ApplyToday();
		dailyButton4.ApplyToday();
		dailyButton5.ApplyToday();
		
	}
	
	void ShowGift ()
	{
		Go.to(giftWhiteSprite.GetComponent<UISprite>(), 0.25f, new TweenConfig().floatProp("alpha",0f));
		shine.gameObject.active = true;
		
		UISprite[] sprites = shine.GetComponentsInChildren<UISprite>();
            foreach (var item in sprites)
            {
				item.alpha = 0f;
				Go.to(item, 1, new TweenConfig().floatProp("alpha", 0.4f));
            }
		
		// The shine spins a full turn every 6 s with no end. Continue later stops it.
		Go.to(shine, 6f, new TweenConfig().rotation(new Vector3(0,0,360),false).setIterations(-1));
		
		
		
		// After 0.5 s the shine, content and outline slide together to x -146.
		Go.to(shine, 0.4f, new TweenConfig().localPosition(new Vector3(-146,-56,0)).setDelay(0.5f).setEaseType(EaseType.QuadInOut));
		Go.to(contents, 0.4f, new TweenConfig().localPosition(new Vector3(-146f,-48,0)).setDelay(0.5f).setEaseType(EaseType.QuadInOut));
		Go.to(giftOutlineSprite, 0.4f, new TweenConfig().localPosition(new Vector3(-146,-25,0)).setDelay(0.5f).setEaseType(EaseType.QuadInOut));
		
		// The continue button, reward label and coin start invisible, then fade in over 0.5 s
		// after a 0.5 s delay.
		continueButton.gameObject.active = true;
		continueButton.GetComponentInChildren<UISprite>().alpha = 0;
		continueButton.GetComponentInChildren<UILabel>().alpha = 0;
		buttonLabel.alpha = 0;
		buttonLabel.gameObject.active = true;
		Go.to(continueButton.GetComponentInChildren<UISprite>(), 0.5f, new TweenConfig().floatProp("alpha",1).setDelay(0.5f));
		Go.to(continueButton.GetComponentInChildren<UILabel>(), 0.5f, new TweenConfig().floatProp("alpha",1).setDelay(0.5f));
		Go.to(buttonLabel, 0.5f, new TweenConfig().floatProp("alpha",1).setDelay(0.5f));
		Go.to(coinSprite, 0.5f, new TweenConfig().floatProp("alpha",1).setDelay(0.5f));
	}
	
	public void Continue ()
	{
		// The collider is turned off first so a second press cannot grant the reward twice.
		continueButton.GetComponent<BoxCollider>().enabled = false;
		
		if(giftAmount > 0)
		{
			menu.AddMoney(giftAmount);
		}
		else
		{
			// A zero giftAmount means the day-5 reward: Skin4 is applied and selected.
			Purchases.GetUpgrade(Purchases.Upgrades.Skin4).Apply();
			Purchases.setSkinIndex(Purchases.Upgrades.Skin4);
		}
		
		// Killing these tweens stops the endless shine rotation along with the others.
		Go.killAllTweensWithTarget(giftSprite);
		Go.killAllTweensWithTarget(giftWhiteSprite);
		Go.killAllTweensWithTarget(giftOutlineSprite);
		Go.killAllTweensWithTarget(contents);
		Go.killAllTweensWithTarget(shine);
		
		// The popup's anchor offset moves back to (0,0) over 0.3 s, and Menu.CancelPopups runs
		// when that finishes.
		Go.to(GetComponent<UIAnchor>(), 0.3f, new TweenConfig().vector2Prop("tweenableRelativeOffset", new Vector2(0,0)).setEaseType(EaseType.CircOut).setDelay(0.2f).onComplete(c => { menu.CancelPopups(); }));
	}
	
	void cancelPopup()
	{
		// Does the same as the end of Continue: Menu.CancelPopups.
		menu.CancelPopups();	
	}
}
