/*
 * Starts endless ping-pong tweens on every assigned sprite when the object wakes: alpha from 0.07
 * toward 0.3, and z rotation swinging by 5 degrees.
 */
using UnityEngine;

public class SunRays : MonoBehaviour 
{
	public UISprite[] sprites;
	
	private TweenConfig mTweenConfig;
	
	public static float ALPHA_DURATION	 	= 10;
	public static float ROTATION_DURATION 	= 15;
	
	void Awake()
	{
		for (int q = 0; q < sprites.Length; q++)
		{
			// The delay grows with the index, so sprite 2 starts after 1 second, staggering the
			// rays.
			TweenConfig alphaConfig = new TweenConfig()
					.floatProp( "alpha", 0.3f, false )
					.setEaseType( EaseType.SineInOut )
					.setIterations( -1 )
					.setDelay( 0.5f * q );			
			alphaConfig.loopType = LoopType.PingPong;		
			
			TweenConfig rotationConfig = new TweenConfig()
					.vector3ZProp("localEulerAngles", 5, true)
					.setEaseType( EaseType.SineInOut )
					.setIterations( -1 )
					.setDelay( 0.5f * q );	
			rotationConfig.loopType = LoopType.PingPong;
			
			UISprite uiSprite	= sprites[q];
			uiSprite.alpha = 0.07f;
			Go.to( uiSprite, ALPHA_DURATION, alphaConfig );
			Go.to( uiSprite.transform, ROTATION_DURATION, rotationConfig );
	
		}
		
	}
}
