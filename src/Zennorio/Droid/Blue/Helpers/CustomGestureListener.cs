/*
 * Turns gestures on a RelativeLayout into app events. A fling becomes a rotation direction and
 * speed, a scroll becomes an angle change around the view's centre plus half its horizontal
 * distance, and a single tap becomes coordinates scaled by App2.ReferenceDensity. OnDown seeds the
 * last touch point, and OnScroll moves it forward after each event, so every scroll angle is
 * measured from the previous scroll rather than from where the gesture began. The remaining
 * overrides only log and return the base result.
 */
using Android.Views;
using Android.Widget;
using App;
using System;

namespace Zennorio.Droid.Blue.Helpers;

internal class CustomGestureListener : GestureDetector.SimpleOnGestureListener
{
    /// <summary>
    ///     Any movement has to travel more total pixels than this threshold
    ///     to be considered a swipe and not just some accidental wiggling.
    /// </summary>
    private static int SWIPE_THRESHOLD = 100;

    /// <summary>
    ///     Any movement's speed has to exceed this threshold
    ///     to be considered a swipe and not just some accidental wiggling.
    /// </summary>
    private static int SWIPE_VELOCITY_THRESHOLD = 250;

    private readonly Action<MeasurementSet> _scrollCallback;
    private readonly Action<WeightedToggle> _flingCallback;
    private readonly Action<CoordinatePair> _tapEventCallback;
    /// <summary>
    /// The last touch point, in view pixels, that the next OnScroll measures its angle from.
    /// </summary>
    private float _lastX;
    private float _lastY;
    private RelativeLayout _view;


    public CustomGestureListener(Action<MeasurementSet> scrollEventCallback, Action<WeightedToggle> flingEventCallback,
        Action<CoordinatePair> tapEventCallback, RelativeLayout view)
    {
        _scrollCallback = scrollEventCallback;

        _tapEventCallback = tapEventCallback;

        _flingCallback = flingEventCallback;

        _view = view;
    }

    public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX,
        float velocityY)
    {
        // Integer division, so an odd size rounds down: a height of 101 gives a centre Y of 50.
        var cY = _view.Height / 2;
        var cX = _view.Width / 2;
        // Negating Atan2 flips screen Y, which grows downward, so these angles increase
        // counterclockwise. After conversion they fall in 0 to 360.
        var angle1 = -Math.Atan2(e1.GetY() - cY, e1.GetX() - cX);
        var angle2 = -Math.Atan2(e2.GetY() - cY, e2.GetX() - cX);
        angle1 *= 180 / Math.PI;
        angle2 *= 180 / Math.PI;

        if (angle1 < 0)
            angle1 += 360;
        if (angle2 < 0)
            angle2 += 360;

        var direction = false;

        // Direction is true for clockwise travel along the shorter arc. From 90 to 0 the delta is
        // -90, and angle2 < angle1 gives true. From 10 to 350 the delta is 350 minus 10, which is
        // 340 and more than 180, so the short way is also clockwise and gives true.
        var angleDelta = angle2 - angle1;
        if (angle1 < angle2 && Math.Abs(angleDelta) > 180)
            direction = true;
        else if (Math.Abs(angleDelta) <= 180 && angle2 < angle1)
            direction = true;

        // Summed horizontal and vertical travel, not straight-line distance. Speed is the summed
        // absolute velocities divided by 4, so velocities of 800 and 400 give 300, which passes
        // the 250 threshold.
        var dist = Math.Abs(e2.GetY() - e1.GetY()) + Math.Abs(e2.GetX() - e1.GetX());
        var velocity = (Math.Abs(velocityX) + Math.Abs(velocityY)) / 4;
        if (dist > SWIPE_THRESHOLD && velocity > SWIPE_VELOCITY_THRESHOLD)
        {
            System.Console.WriteLine("Fling event");
            var flingEvent = new WeightedToggle
            {
                IsActive = direction,
                Weight = velocity
            };
            _flingCallback?.Invoke(flingEvent);
        }

        // Returns true whether or not the thresholds were met.
        return true;
    }

    public override void OnLongPress(MotionEvent e)
    {
        System.Console.WriteLine("LongPress event");
        base.OnLongPress(e);
    }

    public override bool OnDoubleTap(MotionEvent e)
    {
        System.Console.WriteLine("DoubleTap event");
        return base.OnDoubleTap(e);
    }

    public override bool OnDoubleTapEvent(MotionEvent e)
    {
        System.Console.WriteLine("DoubleTapEvent event");
        return base.OnDoubleTapEvent(e);
    }

    public override bool OnSingleTapUp(MotionEvent e)
    {
        System.Console.WriteLine("SingleTapUp event");
        // Subtracts 0.5 and divides by the reference density: an X of 200.5 with a density of 2
        // gives 100.
        var tapEvent = new CoordinatePair
        {
            X = (e.GetX() - 0.5) / App2.ReferenceDensity,
            Y = (e.GetY() - 0.5) / App2.ReferenceDensity
        };
        _tapEventCallback.Invoke(tapEvent);

        return base.OnSingleTapUp(e);
    }

    public override bool OnDown(MotionEvent e)
    {
        // Seeds the starting point for the first OnScroll of this gesture.
        _lastX = e.GetX();
        _lastY = e.GetY();
        System.Console.WriteLine("OnDown event");
        return base.OnDown(e);
    }

    public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
    {
        var cY = _view.Height / 2;
        var cX = _view.Width / 2;
        // These angles are not negated, so they grow clockwise on screen, and _lastX/_lastY stand
        // in for e1.
        var angle1 = Math.Atan2(_lastY - cY, _lastX - cX);
        var angle2 = Math.Atan2(e2.GetY() - cY, e2.GetX() - cX);
        angle1 *= 180 / Math.PI;
        angle2 *= 180 / Math.PI;

        if (angle1 < 0)
            angle1 += 360;
        if (angle2 < 0)
            angle2 += 360;

        // Keeps the delta within -180 to 180 by taking the shorter arc. From 10 to 350 it becomes
        // -(360 - 350 + 10) = -20, and from 350 to 10 it becomes 10 + (360 - 350) = 20. A positive
        // delta means clockwise on screen.
        var angleDelta = angle2 - angle1;
        if (angle1 < angle2 && Math.Abs(angleDelta) > 180)
            angleDelta = -(360 - angle2 + angle1);
        else if (Math.Abs(angleDelta) > 180)
            angleDelta = angle2 + (360 - angle1);

        System.Console.WriteLine("OnScroll x: " + distanceX + ", y: " + distanceY);
        // Android passes distanceX as the previous X minus the current X, so dragging right gives
        // a negative Weight.
        var scrollEvent = new MeasurementSet
        {
            Ratio = angleDelta,
            Weight = distanceX / 2
        };
        // Updated after the event is built, so the next scroll is measured from this position.
        _lastX = e2.GetX();
        _lastY = e2.GetY();
        if (_scrollCallback != null)
        {
            _scrollCallback.Invoke(scrollEvent);
        }

        return base.OnScroll(e1, e2, distanceX, distanceY);
    }

    public override void OnShowPress(MotionEvent e)
    {
        System.Console.WriteLine("ShowPress event");

        base.OnShowPress(e);
    }

    public override bool OnSingleTapConfirmed(MotionEvent e)
    {
        System.Console.WriteLine("Confirmed event");

        return base.OnSingleTapConfirmed(e);
    }
}
