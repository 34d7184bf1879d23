using System;

namespace App
	{
	/// <summary>
	/// A Plain Old C# Object for a call that was sampled while object tracking
	/// </summary>
	public class CallSample
		{
		/// <summary>
		/// Samples are stored in arrival order, and the first one's StartTime sets the ten-second
		/// window and the zero point for relative offsets.
		/// </summary>
		private string mConstraint;
		private DateTime mConstraintStart;

		/// <summary>
		/// Gets and sets the name of the caller that was sampled
		/// </summary>
		public string CallerName
			{
			get { return mConstraint; }
			set { mConstraint = value; }
			}

		/// <summary>
		/// Gets and sets the time this call was sampled
		/// </summary>
		public DateTime StartTime
			{
			// Set from DateTime.UtcNow, so it is compared only against other UTC times.
			get { return mConstraintStart; }
			set { mConstraintStart = value; }
			}
		}
	}
