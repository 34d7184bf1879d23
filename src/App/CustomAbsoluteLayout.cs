/*
 * Extends AbsoluteLayout with three events (a measurement set changed, a weighted toggle selected,
 * a coordinate pair tapped) that outside code subscribes to and fires through the public Raise
 * methods. Every add and remove accessor updates its backing delegate without locks, using a
 * compare-and-swap retry loop, and each Raise method invokes a local snapshot of the delegate.
 */
using System;
using Xamarin.Forms;

namespace App
{
	public class CustomAbsoluteLayout : AbsoluteLayout
	{
		public delegate void ChangedHandler(object sender, MeasurementSet measurements);

		public delegate void SelectedHandler(object sender, WeightedToggle toggle);

		public delegate void TappedHandler(object sender, CoordinatePair coordinates);
		/// <summary>
		/// Backing delegates for the three events; each is null while it has no subscribers.
		/// </summary>
		private ChangedHandler changed;
		private SelectedHandler selected;
		private TappedHandler tapped;

		public event ChangedHandler Changed
		{
			add
			{
				// Snapshot of the current delegate, used as the expected value for the first swap
				// attempt.
				ChangedHandler sampleEvent = changed;
                ChangedHandler current;
                do
                {
                    current = sampleEvent;
                    // Delegates are immutable, so Combine builds a new list; CompareExchange
                    // stores it only if the field still equals current and returns what it found,
                    // so a change from another thread makes the loop retry with that newer value.
                    sampleEvent = System.Threading.Interlocked.CompareExchange(ref changed, (ChangedHandler)System.Delegate.Combine(current, value), current);
                }
                while (sampleEvent != current);
            }
            remove
            {
				ChangedHandler sampleEvent = changed;
                ChangedHandler current;
                do
                {
                    current = sampleEvent;
                    // Remove returns null once the last handler is removed; the same retry loop
                    // keeps a concurrent add or remove from being lost.
                    sampleEvent = System.Threading.Interlocked.CompareExchange(ref changed, (ChangedHandler)System.Delegate.Remove(current, value), current);
                }
                while (sampleEvent != current);
            }
		}

		public void RaiseChanged(MeasurementSet measurements)
		{
			// Copying to a local first means a handler removed between the null check and the call
			// cannot cause a null invocation.
			var eventHandler = changed;
			if (eventHandler != null) eventHandler(this, measurements);
		}

		public event SelectedHandler Selected
		{
			add
			{
				SelectedHandler sampleEvent = selected;
                SelectedHandler current;
                do
                {
                    current = sampleEvent;
                    sampleEvent = System.Threading.Interlocked.CompareExchange(ref selected, (SelectedHandler)System.Delegate.Combine(current, value), current);
                }
                while (sampleEvent != current);
            }
			remove
			{
				SelectedHandler sampleEvent = selected;
                SelectedHandler current;
                do
                {
                    current = sampleEvent;
                    sampleEvent = System.Threading.Interlocked.CompareExchange(ref selected, (SelectedHandler)System.Delegate.Remove(current, value), current);
                }
                while (sampleEvent != current);
            }
		}

		public void RaiseSelected(WeightedToggle toggle)
		{
			// Same snapshot pattern as RaiseChanged.
			var eventHandler = selected;
			if (eventHandler != null) eventHandler(this, toggle);
		}

		public event TappedHandler Tapped
		{
			add
			{
				TappedHandler sampleEvent = tapped;
                TappedHandler current;
                do
                {
                    current = sampleEvent;
                    sampleEvent = System.Threading.Interlocked.CompareExchange(ref tapped, (TappedHandler)System.Delegate.Combine(current, value), current);
                }
                while (sampleEvent != current);
            }
			remove
			{
				TappedHandler sampleEvent = tapped;
                TappedHandler current;
                do
                {
                    current = sampleEvent;
                    sampleEvent = System.Threading.Interlocked.CompareExchange(ref tapped, (TappedHandler)System.Delegate.Remove(current, value), current);
                }
                while (sampleEvent != current);
            }
		}

		public void RaiseTapped(CoordinatePair coordinates)
		{
			// Same snapshot pattern; with no subscribers, nothing happens.
			var eventHandler = tapped;
			if (eventHandler != null) eventHandler(this, coordinates);
		}
	}
}
