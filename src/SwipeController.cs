/*
 * Turns each touch into at most one directional swipe or one tap and raises the matching static
 * event. Touch down fires SwipeStartedEvent, records the start touch, sets valid, and hands
 * Invalidate to Reinvoke with timeLimit. A drag past a threshold fires one swipe and clears valid,
 * and lifting the touch fires a tap only if valid is still set. Pointer travel is summed across
 * touches and reported by GetTotalDistance as a floored, scaled value.
 */
using UnityEngine;

#pragma warning disable

public class SwipeController : Touchable
{
	public static SwipeController instance;

	public static event EventExtensions.EventDelegate SwipeStartedEvent;
	public static event EventExtensions.EventDelegate<Direction> SwipeEvent;
	public static event EventExtensions.EventDelegate TapEvent;
	
	private float timeLimit = 2f; // timeLimit for swip in seconds
	
	private bool valid;
	
	private Touch startTouch;
	
	private float swipeThreshold;
	
	private float horizontalSwipeThreshold;
	
	public bool isSwipeAreaSquare;

	public static float totalSwipeDistance;

	private readonly bool loggingEnabled = false;
	
	private static float pixelToCentimeterRatio;

	void Awake()
	{
		instance = this;
			
		// The base threshold is 4.5% of the shorter screen side. That is 48.6 px on a portrait
		// screen 1080 px wide, and sideways swipes need 97.2 px unless the swipe area is square.
		if(Screen.width > Screen.height)
			swipeThreshold = Screen.height * 0.045f;
		else
			swipeThreshold = Screen.width * 0.045f;
		
		horizontalSwipeThreshold = swipeThreshold * 2f;

		// When Screen.dpi reports 0, 220 dpi is used. At 220 dpi, 880 px of travel gives 880 * 2.5
		// / 220 = 10.
		var dpi = Mathf.Approximately(Screen.dpi, 0) ? 220 : Screen.dpi;

		pixelToCentimeterRatio = 1 / dpi * 2.5f;
	}


	public override void OnTouchDown(Touch t)
	{
		base.OnTouchDown(t);
		
		EventExtensions.EventExtensions.Fire(SwipeStartedEvent);
		
		this.Reinvoke(Invalidate, timeLimit);
		
		startTouch = t;
		valid = true;
	}
	
	public override void OnTouchDrag(Touch t)
	{
		base.OnTouchDrag(t);
		
		Vector2 diff = t.position - startTouch.position;
		
		if(valid)
		{
			// Sideways movement is tested first, so a drag past both thresholds counts as left or
			// right.
			if(diff.x < -horizontalSwipeThreshold)
			{
				FireSwipe(t, Direction.Left);
			}
			else if(diff.x > horizontalSwipeThreshold)
			{
				FireSwipe(t, Direction.Right);
			}
			else if(diff.y > swipeThreshold)
			{
				FireSwipe(t, Direction.Forward);					
			}
			else if(diff.y < -swipeThreshold)
			{
				FireSwipe(t, Direction.Backward);
			}
		}
	}
	
	public override void OnTouchStay(Touch t)
	{
		base.OnTouchStay(t);
	}
	
	public override void OnTouchUp(Touch t)
	{
		base.OnTouchUp(t);

		// The distance is measured from startTouch, which after a swipe is the touch at which the
		// swipe fired.
		totalSwipeDistance += Vector2.Distance(t.position, startTouch.position);
		if(valid) // if we have not already sent a swipe (still valid to send a tap event)
		{
			EventExtensions.EventExtensions.Fire(TapEvent);
			// CancelInvoke clears every Invoke call pending on this behaviour.
			CancelInvoke();
			
			valid = false;
		}
	}
	
	private void FireSwipe(Touch t, Direction direction)
	{
		EventExtensions.EventExtensions.Fire(SwipeEvent, direction);
		startTouch = t;
		valid = false;
	}
	
	public void Invalidate()
	{
		valid = false;
	}

	public void ToggleSwipeShape()
	{
		if(isSwipeAreaSquare)
		{
			isSwipeAreaSquare = false;
			horizontalSwipeThreshold = swipeThreshold * 2f;
		}
		else
		{
			isSwipeAreaSquare = true;
			horizontalSwipeThreshold = swipeThreshold;
		}
	}

	public static void ResetTotalDistance()
	{
		totalSwipeDistance = 0f;
	}

	public static int GetTotalDistance()
	{
		return (totalSwipeDistance * pixelToCentimeterRatio).ToFloorInt();
	}
}
