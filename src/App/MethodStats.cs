/*
 * Holds running timing totals for one method: total, fastest and slowest durations in
 * milliseconds, and two call counters. ObjectTrackerBase.RecordMethodTiming creates and updates
 * these, and GetMethodSummaries turns them into StatusRecord values.
 */
using System;

namespace App
	{
	public class MethodStats
		{
		string mName;
		int mTotalTimeMS;
		int mSuccessCount;
		int mFailureCount;
		int mLowestTimeMS;
		int mMaxTimeMS;
		DateTime mLastCalled;

		public string MethodName
			{
			get { return mName; }
			set { mName = value; }
			}

		public int TotalMilliseconds
			{
			get { return mTotalTimeMS;  }
			set { mTotalTimeMS = value; }
			}

		public int MaxMilliseconds
			{
			get { return mMaxTimeMS; }
			set { mMaxTimeMS = value; }
			}

		public int MinMilliseconds 
			{
			get { return mLowestTimeMS; }
			set { mLowestTimeMS = value; }
			}

		/// <summary>
		/// Counts timed calls made on the main thread; FailureCount counts the rest.
		/// </summary>
		public int SuccessCount
			{
			get { return mSuccessCount; }
			set { mSuccessCount = value; }
			}

		public int FailureCount
			{
			get { return mFailureCount; }
			set { mFailureCount = value; }
			}

		public DateTime LastCalled 
			{
			get { return mLastCalled; }
			set { mLastCalled = value; }
			}
		}
	}
