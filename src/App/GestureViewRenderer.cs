/*
 * Turns touches on a CustomAbsoluteLayout into measurement, selection and tap events. A
 * RelativeLayout becomes the native control, and its touches go to a GestureDetector whose
 * listener calls back OnMeasurement, OnToggle and OnTap, each of which raises an event on the
 * element. OnTouch records where a touch went down. When a tracked gesture ends, it either undoes
 * a small accumulated ratio and reports a tap, or closes the gesture with an enabled measurement.
 */
using System;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App.CustomAbsoluteLayout), typeof(App.GestureViewRenderer))]

namespace App
{
    public class GestureViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<CustomAbsoluteLayout, Android.Widget.RelativeLayout>
    {
        private Zennorio.Droid.Blue.Helpers.CustomGestureListener gestureListener;
        private Android.Views.GestureDetector gestureDetector;
        /// <summary>
        /// Touch-down point in density-independent units, captured only while no gesture is being
        /// tracked.
        /// </summary>
        private CoordinatePair touchStart;
        /// <summary>
        /// Sum of the Ratio values reported since tracking started; it is reset on the tracked
        /// touch-up.
        /// </summary>
        private double accumulatedRatio;
        /// <summary>
        /// Set by OnMeasurement and cleared on the tracked touch-up, so it marks a gesture in
        /// progress.
        /// </summary>
        private bool isTracking;
        public GestureViewRenderer(Android.Content.Context context) : base(context)
        {
        }
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<CustomAbsoluteLayout> e)
        {
            base.OnElementChanged(e);
            Android.Widget.RelativeLayout layout = new Android.Widget.RelativeLayout(base.Context);
            gestureListener = new Zennorio.Droid.Blue.Helpers.CustomGestureListener(this.OnMeasurement, this.OnToggle, this.OnTap, layout);
            gestureDetector = new Android.Views.GestureDetector(gestureListener);
            layout.Touch += this.OnTouch;
            base.SetNativeControl(layout);
        }
        private void OnTouch(object sender, Android.Views.View.TouchEventArgs args)
        {
            // The detector runs first, so listener callbacks for this event, such as OnMeasurement
            // setting isTracking, are already reflected in the checks below.
            this.gestureDetector.OnTouchEvent(args.Event);
            if (!this.isTracking && args.Event.Action.Equals(Android.Views.MotionEventActions.Down))
            {
                float density = App2.ReferenceDensity;
                // Shifts by half a pixel and divides by the density: with x at 200.5 and density
                // 2, X becomes 100.
                double x = (args.Event.GetX() - 0.5f) / density;
                double y = (args.Event.GetY() - 0.5f) / density;
                this.touchStart = new CoordinatePair
                {
                    X = x,
                    Y = y
                };
            }
            if (!this.isTracking || !args.Event.Action.Equals(Android.Views.MotionEventActions.Up))
            {
                return;
            }
            // A total under 3 in either direction counts as a tap. A ratio of 1.5 is undone by
            // raising a change of -1.5, and then the start point is reported as tapped.
            if (Math.Abs(this.accumulatedRatio) < 3d)
            {
                MeasurementSet reset = new MeasurementSet
                {
                    Ratio = -this.accumulatedRatio
                };
                base.Element.RaiseChanged(reset);
                if (this.touchStart != null)
                {
                    base.Element.RaiseTapped(this.touchStart);
                }
            }
            else
            {
                // A larger total ends with an enabled measurement sent through OnMeasurement,
                // which adds its Ratio and raises it as a change.
                this.OnMeasurement(new MeasurementSet
                {
                    IsEnabled = true
                });
            }
            this.accumulatedRatio = 0d;
            this.isTracking = false;
        }
        private void OnMeasurement(MeasurementSet measurement)
        {
            this.isTracking = true;
            this.accumulatedRatio += measurement.Ratio;
            base.Element.RaiseChanged(measurement);
        }
        private void OnToggle(WeightedToggle toggle)
        {
            base.Element.RaiseSelected(toggle);
        }
        private void OnTap(CoordinatePair coordinates)
        {
            base.Element.RaiseTapped(coordinates);
        }
    }
}
