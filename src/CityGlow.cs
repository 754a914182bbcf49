using UnityEngine;

public class CityGlow : MonoBehaviour {
	
	public UISprite glow;
	// Use this for initialization
	void Start () {
		// The glow pulses forever until city 0 has been played at least once.
		if( CityInfo.GetCity(0).timesPlayed < 1 )
		{
        	Go.to( glow, 1.5f, new TweenConfig().floatProp("alpha",0f).setIterations(-1, LoopType.PingPong));
		}
		else
			glow.alpha = 0;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
