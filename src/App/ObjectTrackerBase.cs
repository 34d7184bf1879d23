/*
 * Records objects as they are created and released, counting live instances per friendly type
 * name, and also gathers early call samples and per-method timings for reports. Track builds a
 * TrackedObject on the caller's thread and queues its insertion with Task.Run; Release queues a
 * lookup by hash code that decrements the matching count. RecordSample feeds mConstraintList,
 * which GetRelativeSamples reads, and RecordMethodTiming feeds mMethodStats, which
 * GetMethodSummaries reads. Failures are traced as ignorable and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

using Xamarin.Forms;

using Zennorio.Client.Enums;

namespace App
	{
	/// <summary>
	/// Base class devoted to tracking object allocations/releases, call samples and method timings.
	/// </summary>
	public abstract partial class ObjectTrackerBase
		{
		// live instance counts, keyed by type name
		private IKeyValueStore<string, int> mTypeCountDictionary;

		// the tracked objects themselves, keyed by hash code
		private IKeyValueStore<int, TrackedObject> mTypeInstanceDictionary;

		// this flag determines if the page or view holding a visual element is looked up
		private bool mResolveParents;

		// this flag determines if types with a count of zero are left out of the report
		private bool mOmitZeroCounts = true;

		// call samples are only recorded during the first ten seconds after the first one, 
		// better than endlessly running out of memory
		private List<CallSample> mConstraintList = new List<CallSample>();

		/// <summary>
		/// Keyed by caller member name; RecordMethodTiming is its only writer and ClearMethodStats
		/// swaps in an empty one.
		/// </summary>
		private Dictionary<string, MethodStats> mMethodStats = new Dictionary<string, MethodStats>();

		public ObjectTrackerBase(IRepositoryFactory factory)
			{
			mTypeCountDictionary = factory.CreateStore<string, int>();
			mTypeInstanceDictionary = factory.CreateStore<int, TrackedObject>();
			}

		public bool ResolveParents
			{
			get { return mResolveParents; }
			set { mResolveParents = value; }
			}

		public bool OmitZeroCounts
			{
			get { return mOmitZeroCounts; }
			set { mOmitZeroCounts = value; }
			}

		/// <summary>
		/// True when called on the UI thread; the platform tracker supplies the test.
		/// </summary>
		public abstract bool IsMainThread { get; }

		/// <summary>
		/// Breaks only when a debugger is attached and IsMainThread reports false; BreakIfTracking
		/// handles the opposite case.
		/// </summary>
		public void BreakUnlessTracking()
			{
			if (Debugger.IsAttached && this.IsMainThread == false)
				{
				System.Diagnostics.Debugger.Break();
				}
			}

		public void BreakIfTracking()
			{
			if (Debugger.IsAttached && this.IsMainThread == true)
				{
				System.Diagnostics.Debugger.Break();
				}
			}

		/// <summary>
		/// Returns an empty string when ResolveParents is off, when the object is null or when
		/// anything throws. Returns null when the object's own type name contains either marker or
		/// when it has no parent. Otherwise it walks Parent links up to the first ancestor whose
		/// name contains a marker; if none does, the topmost ancestor's name is kept. One fragment
		/// is then stripped from the kept name.
		/// </summary>
		private string GetTypeNameOfObjectForm(object objectToInspect)
			{
			string stringToReturn = null;
			string typeName;

			try
				{
				VisualElement elem = objectToInspect as VisualElement;

				if (this.ResolveParents && objectToInspect != null)
					{
					string parentName = null;

					typeName = objectToInspect.GetType().FullName;

					// elem is null for objects that are not VisualElements, so reading its Parent
					// throws and the catch returns an empty string.
					if (typeName.IndexOf(StringTable.GetString(19299)) == -1 && typeName.IndexOf(StringTable.GetString(19316)) == -1)
						{
						Element parentElt = elem.Parent;
						while (parentElt != null)
							{
							parentName = parentElt.GetType().FullName;

							if (parentName.IndexOf(StringTable.GetString(19299)) != -1 || parentName.IndexOf(StringTable.GetString(19316)) != -1)
								{
								break;
								}

							parentElt = parentElt.Parent;
							}
						}

					if (parentName != null)
						{
						stringToReturn = parentName.Replace(StringTable.GetString(19353), string.Empty);
						}
					else
						{
						stringToReturn = null;
						}
					}
				else
					{
					stringToReturn = string.Empty;
					}
				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(19351) + ex.Message);
				stringToReturn = string.Empty;
				}

			return stringToReturn;
			}

		/// <summary>
		/// Writes the per-type counts in sorted order, then a separator and each tracked instance's
		/// ToString. A failing key is traced and skipped inside its own try; a failure outside that
		/// returns an empty string.
		/// </summary>
		public string GetTypeCountsReport()
			{
			int i;

			string stringToReturn = null;

			try
				{
				StringBuilder sb = new StringBuilder ();

				string[] keys = mTypeCountDictionary.Entries.Keys.OrderBy (u => u).ToArray();

				for (i = 0; i < keys.Length; i++)
					{
					string key = keys[i];

					try
						{
						// Only zero counts are skipped; a count driven below zero by extra
						// releases is still listed.
						if (this.OmitZeroCounts == false || mTypeCountDictionary.Entries [key] != 0)
							{
							sb.Append (mTypeCountDictionary.Entries [key].ToString () + StringTable.GetString(19387) +
										key.Replace (StringTable.GetString(19389), "") + StringTable.GetString(19403));
							}
						}
					catch (Exception ex)
						{
						TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(19405) + ex.Message);
						}
					}

				sb.Append (StringTable.GetString(19409));

				foreach (KeyValuePair<int, TrackedObject> pair in mTypeInstanceDictionary.Entries)
					{
					sb.Append (pair.Value.ToString().Replace (StringTable.GetString(19389), "") + StringTable.GetString(19403));
					}

				stringToReturn = sb.ToString();
				sb = null;

				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(19405) + ex.Message);
				stringToReturn = string.Empty;
				}

			return stringToReturn;
			}

		public string GetTrackedCountSummary()
			{
			string stringToReturn = null;

			try
				{
				stringToReturn = StringTable.GetString(19446) + mTypeInstanceDictionary.Entries.Count().ToString();
				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(18448) + ex.Message);
				if (Debugger.IsAttached)
					{
					Debugger.Break();
					}
				stringToReturn = string.Empty;
				}

			return stringToReturn;
			}

		public void DoNothing()
			{
			}

		public void Track (object objRef)
			{
			string typeName;
			string name;
			int hash;

			if (AppContext.TrackingEnabled == false || objRef == null)
				{
				return;
				}

			try
				{
				// Release finds this entry by the same GetHashCode value, so both methods must key
				// on it.
				hash = objRef.GetHashCode();

				name = null;

				// scheduled actions carry their own label
				if (objRef is IScheduledAction)
					{
					name = ((IScheduledAction)objRef).Tag;
					}

				// make a more user-friendly type name
				typeName = objRef.GetType().FullName;

				// Only generic type names go through this rewrite; if the split or substring
				// fails, the ungeneric-cleaned prefix already in typeName is kept.
				if (typeName.IndexOf (StringTable.GetString(18468)) > -1)
					{
					try
						{
						string[] fragments = typeName.Split ('`');

						typeName = fragments [0].Replace (StringTable.GetString(18470), string.Empty);
						
						// If the second marker is found before pos1, Substring gets a negative
						// length and throws into the catch.
						int pos1 = fragments [1].IndexOf (StringTable.GetString(18502)) + 2;
						int pos2 = fragments [1].IndexOf (StringTable.GetString(18484));
					
						string genericType = fragments [1].Substring (pos1, pos2 - pos1);

						typeName = typeName + StringTable.GetString(18486)
							+ genericType.Replace (StringTable.GetString(18470), string.Empty).Replace(StringTable.GetString(18504), string.Empty) + StringTable.GetString(18500);
						}
					catch (Exception ex)
						{
						TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(18523) + ex.Message);
						if (Debugger.IsAttached)
							{
							Debugger.Break();
							}
						}
					}

				// Timestamp is local time, unlike the UTC times used for samples and timings.
				TrackedObject entry = new TrackedObject
					{
					TypeName = typeName,
					Timestamp = DateTime.Now,
					HashCode = hash,
					OwnerLabel = name,
					ParentName = GetTypeNameOfObjectForm(objRef)
					};

				// Only the store update is deferred; Track returns at once, so a report taken
				// right after the call may not show the entry yet.
				Task.Run (() => InsertCreation (entry));
				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(18523) + ex.Message);
				if (Debugger.IsAttached)
					{
					Debugger.Break();
					}
				}
			}

		/// <summary>
		/// Stores the entry under its hash code, then raises the type count through AddOrUpdate,
		/// passing 1 for a type seen for the first time and an increment otherwise; the result is
		/// only traced.
		/// </summary>
		private void InsertCreation(TrackedObject trackedObject)
			{
			try
				{
				TraceWriter.WriteTrace (ProgramTraceType.ObjectTracker, StringTable.GetString(18543) + trackedObject.HashCode.ToString());

				// insert our completed data into the instance dictionary
				mTypeInstanceDictionary.Store(trackedObject.HashCode, trackedObject);

				// increment our counter dictionary
				int newValue = mTypeCountDictionary.AddOrUpdate(trackedObject.TypeName, 1, (a, b) => b + 1);

				// trace
				TraceWriter.WriteTrace (ProgramTraceType.ObjectTracker, newValue.ToString() + 
					StringTable.GetString(18554) + trackedObject.TypeName + StringTable.GetString(18556));
				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(18568) + ex.Message);
				TraceWriter.WriteTrace (ProgramTraceType.ObjectTracker, StringTable.GetString(18588) + trackedObject.GetHashCode().ToString());
				if (Debugger.IsAttached)
					{
					Debugger.Break();
					}
				}
			}

		public void Release(object objRef)
			{
			if (AppContext.TrackingEnabled == false || objRef == null)
				{
				return;
				}

			int objHash = objRef.GetHashCode();
			string typeName = objRef.GetType().FullName;

			// Track and Release both queue their work with Task.Run, so their store updates need
			// not arrive in call order.
			Task.Run(() => UpdateDictionariesForObjectPossiblyEligibleForDeallocation (objHash, typeName));
			}

		/// <summary>
		/// Decrements the count under the stored friendly TypeName, which is the key Track counted
		/// under, not the raw FullName passed in; that name appears only in the not-found trace. An
		/// unknown hash only writes a trace, and the instance entry is left in its store.
		/// </summary>
		private void UpdateDictionariesForObjectPossiblyEligibleForDeallocation(int hash, string name)
			{
			string removedType = null;

			try
				{
				TrackedObject trackedObject = null;

				if (!mTypeInstanceDictionary.TryGetValue (hash, out trackedObject))
					{
					TraceWriter.WriteTrace (ProgramTraceType.ObjectTracker, StringTable.GetString(18592) + hash.ToString() 
						+ StringTable.GetString(18633) + name);
					}
				else
					{
					TraceWriter.WriteTrace (ProgramTraceType.ObjectTracker, StringTable.GetString(18628) + hash.ToString());

					// decrement our counter dictionary
					int oldValue = mTypeCountDictionary.AddOrUpdate(trackedObject.TypeName, 0, (a, b) => b - 1);

					// Stays null when the hash was not found or an exception occurred, so the
					// closing trace then names no type.
					removedType = trackedObject.TypeName;
					}
				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(18642) + ex.Message);
				if (Debugger.IsAttached)
					{
					Debugger.Break();
					}
				}

			TraceWriter.WriteTrace (ProgramTraceType.ObjectTracker, StringTable.GetString(18662) + removedType);
			}

		/// <summary>
		/// A call with no arguments binds here and records the caller name alone; a non-zero index
		/// is appended between two fragments. A call with a string argument binds to the overload
		/// below.
		/// </summary>
		public void RecordSample(int index = 0, [CallerMemberName] string caller = null)
			{
			if (index == 0)
				{
				this.RecordSample(caller);
				return;
				}

			this.RecordSample(caller + StringTable.GetString(18674) + index.ToString() + StringTable.GetString(18676));
			}

		/// <summary>
		/// Samples are added while less than ten seconds have passed since the first one: with a
		/// first sample at t, a call at t+9.9 s is kept and one at t+10 s is dropped.
		/// AppContext.TrackingEnabled is not checked here.
		/// </summary>
		public void RecordSample(string caller)
			{
			if (mConstraintList.Count != 0)
				{
				TimeSpan sinceFirst = DateTime.UtcNow - mConstraintList.First().StartTime;

				if (sinceFirst.TotalSeconds >= 10d)
					{
					return;
					}
				}

			mConstraintList.Add(new CallSample()
				{
				StartTime = DateTime.UtcNow,
				CallerName = caller
				});
			}

		/// <summary>
		/// started must be a UTC time, since it is subtracted from DateTime.UtcNow. A caller's
		/// first timing creates its MethodStats with total, max and min all equal; later timings
		/// add to the total and widen max or min.
		/// </summary>
		public void RecordMethodTiming(DateTime started, [CallerMemberName] string caller = null)
			{
			int timeTakenInMS;
			TimeSpan timeTaken;

			if (AppContext.TrackingEnabled == false)
				{
				return;
				}

			timeTaken = DateTime.UtcNow - started;
			// Convert.ToInt32 rounds to the nearest integer, so 12.6 ms becomes 13.
			timeTakenInMS = Convert.ToInt32(timeTaken.TotalMilliseconds);

			// If IsMainThread throws, the call counts as off the main thread and goes into
			// FailureCount.
			bool isUIThread = false;
			try
				{
				isUIThread = IsMainThread;
				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(18678) + ex.Message);
				}

			try
				{
				MethodStats stats = null;

				if (this.mMethodStats.Keys.Contains (caller) == true)
					{
					stats = this.mMethodStats [caller];

					// increment our total time running
					stats.TotalMilliseconds = stats.TotalMilliseconds + timeTakenInMS;

					// Example: total 30, max 20 and min 10, plus a 5 ms call, give total 35, max
					// 20 and min 5. While min stays at or below max, a time above max cannot also
					// be below min.
					if (timeTakenInMS > stats.MaxMilliseconds)
						{
						// update this value for future comparisons
						stats.MaxMilliseconds = timeTakenInMS;
						}
					else if (timeTakenInMS < stats.MinMilliseconds)
						{
						stats.MinMilliseconds = timeTakenInMS;
						}

					stats.SuccessCount = stats.SuccessCount + (isUIThread ? 1 : 0);
					stats.FailureCount = stats.FailureCount + (isUIThread ? 0 : 1);
					}
				else
					{
					stats = new MethodStats()
						{
						MethodName = caller,
						SuccessCount = isUIThread ? 1 : 0,
						FailureCount = isUIThread ? 0 : 1,
						TotalMilliseconds = timeTakenInMS,
						MaxMilliseconds = timeTakenInMS,
						MinMilliseconds = timeTakenInMS
						};

					mMethodStats.Add(caller, stats);
					}

				TraceWriter.WriteTrace(ProgramTraceType.Diagnostics, StringTable.GetString(18714) + caller + (isUIThread ? StringTable.GetString(18734) : StringTable.GetString(18706)) +
					StringTable.GetString(18722) + timeTakenInMS.ToString());
				}
			catch (Exception ex)
				{
				TraceWriter.WriteTrace (ProgramTraceType.OkToIgnore, StringTable.GetString(18678) + ex.Message);
				}

			}

		/// <summary>
		/// Gives each sample's offset in milliseconds from the first sample, in list order: samples
		/// at t, t+250 ms and t+1 s give 0, 250 and 1000. An empty list gives an empty result.
		/// </summary>
		public List<NamedAmount2> GetRelativeSamples()
			{
			if (mConstraintList.Count == 0)
				{
				return new List<NamedAmount2>();
				}
			
			DateTime first = mConstraintList.First().StartTime;

			List<NamedAmount2> toReturn = mConstraintList.Select (u => new NamedAmount2()
				{
				Name = u.CallerName,
				Amount = (u.StartTime - first).TotalMilliseconds
				}).ToList();

			return toReturn;
			}

		public List<StatusRecord> GetMethodSummaries()
			{
			string buildUp = null;

			List<StatusRecord> listToReturn = null;

			// Limit is the average by integer division, so 35 ms over 3 calls gives 11. Total is
			// the call count, Level the total time, Penalty the max, Bonus the min, Rank the
			// main-thread count and Score the rest. Every entry made by RecordMethodTiming has a
			// call count of at least 1.
			listToReturn = this.mMethodStats.Values.Select (u => new StatusRecord()
				{
				Limit = u.TotalMilliseconds / (u.SuccessCount + u.FailureCount),
				LastUpdated = u.LastCalled,
				Penalty = u.MaxMilliseconds,
				Title = u.MethodName,
				Bonus = u.MinMilliseconds,
				Score = u.FailureCount,
				Total = u.SuccessCount + u.FailureCount,
				Level = u.TotalMilliseconds,
				Rank = u.SuccessCount
				}).ToList();
					
			if (Debugger.IsAttached)
				{
				buildUp = string.Empty;

				foreach (var item in listToReturn)
					{
					string line = StringTable.GetString(18727) + item.Limit.ToString() + StringTable.GetString(18767) + item.Title +
						StringTable.GetString(18781) + item.Penalty.ToString() + StringTable.GetString(18792) + item.Bonus.ToString() +
						StringTable.GetString(18791) + item.Rank.ToString() + StringTable.GetString(18804) + item.Score.ToString() + StringTable.GetString(18822);

					buildUp = buildUp + line + StringTable.GetString(18840);
					}
				}

			return listToReturn;
			}

		/// <summary>
		/// Replaces the dictionary rather than clearing it; the samples and the object stores are
		/// left as they are.
		/// </summary>
		public void ClearMethodStats()
			{
			this.mMethodStats = new Dictionary<string, MethodStats>();
			}
		}
	}
