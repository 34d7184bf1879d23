/*
 * Holds one status image as bytes and shows it through a lazily created preview view whose
 * visibility is toggled at random intervals. Schedule arms the flasher and stores the Random that
 * Update reuses, so it must be called before Update. Each due Update flips visibility and
 * reschedules itself. IsBeyondThreshold and ShouldShow compare a caller's tick with Threshold,
 * Remaining and IsEnabled. Dispose drops the preview, after which Update no longer fires.
 */
using System;
using System.IO;
using Xamarin.Forms;

namespace App
{
	internal class ImageFlasher : System.IDisposable
	{
        private Random random;
        private StatusKind model;
        private byte[] imageBytes;
        private int minDelay;
        private int maxDelay;
        private int step;
        private int counter;
        private int threshold;
        private int remaining;
        private int nextTick;
        private bool isScheduled;
        private bool isEnabled;
        private CachedImageView preview;

		internal ImageFlasher()
		{
			// Registration with the logger is paired with Release in the finalizer.
			AppContext.Services.Logger.Track(this);
		}

		~ImageFlasher()
		{
			AppContext.Services.Logger.Release(this);
		}

		internal StatusKind Model
		{
			get
			{
				return model;
			}
			set
			{
				model = value;
			}
		}

		internal byte[] ImageBytes
		{
			get
			{
				return imageBytes;
			}
			set
			{
				imageBytes = value;
			}
		}

		internal int MinDelay
		{
			get
			{
				return minDelay;
			}
			set
			{
				minDelay = value;
			}
		}

		internal int MaxDelay
		{
			get
			{
				return maxDelay;
			}
			set
			{
				maxDelay = value;
			}
		}

		internal int Step
		{
			get
			{
				return step;
			}
			set
			{
				step = value;
			}
		}

		internal int Counter
		{
			get
			{
				return counter;
			}
			set
			{
				counter = value;
			}
		}

		internal int Threshold
		{
			get
			{
				return threshold;
			}
			set
			{
				threshold = value;
			}
		}

		internal int Remaining
		{
			get
			{
				return remaining;
			}
			set
			{
				remaining = value;
			}
		}

		internal int NextTick
		{
			get
			{
				return nextTick;
			}
			private set
			{
				nextTick = value;
			}
		}

		internal bool IsScheduled
		{
			get
			{
				return isScheduled;
			}
			private set
			{
				isScheduled = value;
			}
		}

		internal bool IsEnabled
		{
			get
			{
				return isEnabled;
			}
			set
			{
				isEnabled = value;
			}
		}

		internal CachedImageView Preview
		{
			get
			{
				// Built on first access; the factory wraps ImageBytes in a new MemoryStream each
				// time the source opens it.
				if (preview == null)
				{
					preview = new CachedImageView(false)
					{
						Source = ImageSource.FromStream(OpenImageStream)
					};
				}
				return preview;
			}
		}

		internal bool IsBeyondThreshold(int tick)
		{
			if (tick <= Threshold)
			{
				return false;
			}
			// Past the threshold the result is true only while the flasher is disabled.
			return !IsEnabled;
		}

		internal bool ShouldShow(int tick)
		{
			if (Remaining > 0 && tick > Remaining && IsEnabled)
			{
				return true;
			}
			return false;
		}

		internal bool Update(int tick)
		{
			// Fires only once scheduled, with a preview built, and strictly after NextTick.
			bool due = IsScheduled && preview != null && NextTick < tick;
			if (!due)
			{
				return false;
			}
			preview.IsVisible = !preview.IsVisible;
			Schedule(tick, random);
			return true;
		}

		internal bool Schedule(int tick, Random rand)
		{
			random = rand;
			// The upper bound of Next is exclusive, so tick 1000 schedules the next toggle between
			// 1200 and 1499.
			NextTick = tick + rand.Next(200, 500);
			IsScheduled = true;
			return true;
		}

		public void Dispose()
		{
			preview = null;
		}

		private Stream OpenImageStream()
		{
			return new MemoryStream(ImageBytes);
		}
	}
}
