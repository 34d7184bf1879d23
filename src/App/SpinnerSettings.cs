/*
 * A mutable holder pairing a CachedImageView and a FormationViewModel with a double delay and an
 * int count; its properties read and write the backing fields directly, with no validation or
 * change notification.
 */
namespace App
{
	internal class SpinnerSettings
	{
		private CachedImageView source;

		private FormationViewModel target;

		private double delay;

		private int count;

		internal CachedImageView Source
		{
			get
			{
				return this.source;
			}
			set
			{
				this.source = value;
			}
		}

		internal FormationViewModel Target
		{
			get
			{
				return this.target;
			}
			set
			{
				this.target = value;
			}
		}

		internal double Delay
		{
			get
			{
				return this.delay;
			}
			set
			{
				this.delay = value;
			}
		}

		internal int Count
		{
			get
			{
				return this.count;
			}
			set
			{
				this.count = value;
			}
		}

		public SpinnerSettings()
		{
		}
	}
}
