/*
 * Builds a camera and a swipe-area collider in front of it, listens on the static SwipeEvent, and
 * feeds one finger moving up from the screen centre to check which direction is reported.
 */
using UnityEngine;
using Xunit;

public class TouchTests : TestBase
{
    [Fact]
    public void ASwipeUpOnTheSwipeAreaIsASwipeForward()
    {
        Engine.Build(() =>
        {
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var area = new GameObject("Swipe area", typeof(BoxCollider), typeof(SwipeController));
            area.transform.position = new Vector3(0, 0, 10);
            area.GetComponent<BoxCollider>().size = new Vector3(40, 40, 1);
        });
        Direction? swiped = null;
        EventExtensions.EventDelegate<Direction> onSwipe = d => swiped = d;
        SwipeController.SwipeEvent += onSwipe;
        // A ray through the centre reaches the 40 by 40 collider at z 10, so the touch begins on
        // the swipe area.
        var centre = new Vector2(Screen.width / 2, Screen.height / 2);

        Input.FeedTouch(new Touch { fingerId = 1, position = centre, phase = TouchPhase.Began });
        Engine.Step();
        // A 100 pixel move up with the same finger must read as Forward; the handler is removed
        // before the assert so it does not outlive the test.
        Input.FeedTouch(new Touch { fingerId = 1, position = centre + new Vector2(0, 100), phase = TouchPhase.Moved });
        Engine.Step();
        SwipeController.SwipeEvent -= onSwipe;

        Assert.Equal(Direction.Forward, swiped);
    }
}
