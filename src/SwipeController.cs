/*
 * Detects horizontal mouse or touch swipes and reports their direction to the store GUI. A press
 * records its start point and time, and drifting more than 100 pixels up or down while held
 * cancels it. On release, a horizontal move of over 60 pixels in under a second sends the move's
 * sign.
 */
using UnityEngine;

public class SwipeController : MonoBehaviour 
{
	public StoreGUI storeGUI;
	
	private float startTime;
	private Vector2 startPos;
	private bool couldBeSwipe;
	
	private float comfortZone = 100f; //in pixels
	private float minSwipeDist = 60f;
	private float maxSwipeTime = 1f;
	
	private void Update () 
	{
		if (Input.GetMouseButton(0)) 
		{
		    if(Input.GetMouseButtonDown(0)) 
			{
		        couldBeSwipe = true;
		        startPos = Input.mousePosition;
		        startTime = Time.time;
		    }
			
		    if(Mathf.Abs(Input.mousePosition.y - startPos.y) > comfortZone) 
			{
		        //to conclude swipe must be started and ended in a comfort zone
		        couldBeSwipe = false;
		    }
		} 
		
		else if (Input.GetMouseButtonUp(0))
		{
	        float swipeTime = Time.time - startTime;
	        float swipeDist = Mathf.Abs(Input.mousePosition.x - startPos.x);
	        // Example: a press at x=100 released at x=30 after 0.5s gives distance 70, which
	        // passes the check, and sign -1 for a leftward swipe.
	        if(couldBeSwipe && (swipeTime < maxSwipeTime) && (swipeDist > minSwipeDist)) 
			{
				float sign = Mathf.Sign(Input.mousePosition.x - startPos.x);
				Debug.Log ("Swpiiiiipe " + sign);
				storeGUI.ReportSwipe(sign);
			}
	    }
	}
}
